/* Stand-in for the Windows kernel32.dll functions the code imports (BELMEDOR WinAPIFunction), answered
   from this machine: named events shared between processes (CreateEventA, SetEvent, ResetEvent,
   PulseEvent, WaitForSingleObject, CloseHandle), GetComputerNameEx, FormatMessage, GetLastError.
   Strings cross as UTF-8, as Mono passes CharSet.Auto on Linux.
   A named event is a POSIX shared-memory object holding a process-shared robust mutex and a
   sequence number that waiters sleep on as a futex (no condition variable, whose shared state a
   waiter killed while waiting would leave blocking every later SetEvent). */
#include <errno.h>
#include <limits.h>
#include <linux/futex.h>
#include <fcntl.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/mman.h>
#include <sys/stat.h>
#include <sys/syscall.h>
#include <time.h>
#include <unistd.h>

#define WAIT_OBJECT_0 0u
#define WAIT_TIMEOUT 0x102u
#define WAIT_FAILED 0xFFFFFFFFu
#define INFINITE 0xFFFFFFFFu
#define ERROR_INVALID_HANDLE 6u
#define ERROR_ALREADY_EXISTS 183u
#define ERROR_MORE_DATA 234u
#define EVENT_MAGIC 0x53454B56u

static __thread uint32_t last_error;

typedef struct
{
	uint32_t ready;
	uint32_t manual;
	uint32_t signaled;
	uint32_t waiters;
	uint32_t refs;
	uint32_t dead;
	uint64_t pulses;
	pthread_mutex_t mutex;
	uint32_t seq;
} shared_event;

typedef struct
{
	uint32_t magic;
	shared_event *ev;
	char shm_name[256];
} event_handle;

uint32_t GetLastError(void)
{
	return last_error;
}

static void lock(shared_event *ev)
{
	if (pthread_mutex_lock(&ev->mutex) == EOWNERDEAD)
		pthread_mutex_consistent(&ev->mutex);
}

/* Wakes every waiter (called with the mutex held, after the state changed). */
static void wake_all(shared_event *ev)
{
	ev->seq++;
	syscall(SYS_futex, &ev->seq, FUTEX_WAKE, INT_MAX, NULL, NULL, 0);
}

static void shm_name_of(const char *name, char *out, size_t cap)
{
	size_t o;
	snprintf(out, cap, "/sitekeeper.event.");
	for (o = strlen(out); *name && o + 1 < cap; name++)
		out[o++] = (*name == '/' || *name == '\\') ? '_' : *name;
	out[o] = 0;
}

static shared_event *open_event(const char *shm, int manual, int initial, int *existed)
{
	for (;;)
	{
		shared_event *ev;
		struct stat st;
		int fd = shm_open(shm, O_RDWR | O_CREAT | O_EXCL, 0666);
		*existed = (fd < 0);
		if (fd < 0)
		{
			if (errno != EEXIST)
				return NULL;
			fd = shm_open(shm, O_RDWR, 0666);
			if (fd < 0)
				continue;
			/* wait until the creator has sized it */
			while (fstat(fd, &st) == 0 && st.st_size < (off_t)sizeof(shared_event))
				usleep(1000);
		}
		else if (ftruncate(fd, sizeof(shared_event)) != 0)
		{
			close(fd);
			shm_unlink(shm);
			return NULL;
		}
		ev = mmap(NULL, sizeof(shared_event), PROT_READ | PROT_WRITE, MAP_SHARED, fd, 0);
		close(fd);
		if (ev == MAP_FAILED)
			return NULL;
		if (!*existed)
		{
			pthread_mutexattr_t ma;
			pthread_mutexattr_init(&ma);
			pthread_mutexattr_setpshared(&ma, PTHREAD_PROCESS_SHARED);
			pthread_mutexattr_setrobust(&ma, PTHREAD_MUTEX_ROBUST);
			pthread_mutex_init(&ev->mutex, &ma);
			ev->manual = manual ? 1 : 0;
			ev->signaled = initial ? 1 : 0;
			ev->refs = 1;
			__atomic_store_n(&ev->ready, 1, __ATOMIC_RELEASE);
			return ev;
		}
		while (!__atomic_load_n(&ev->ready, __ATOMIC_ACQUIRE))
			usleep(1000);
		lock(ev);
		if (ev->dead)
		{
			/* the last holder is removing it: open a fresh one */
			pthread_mutex_unlock(&ev->mutex);
			munmap(ev, sizeof(shared_event));
			usleep(1000);
			continue;
		}
		ev->refs++;
		pthread_mutex_unlock(&ev->mutex);
		return ev;
	}
}

/* Creates or opens the named event; an unnamed one is private to this process. */
void *CreateEventA(void *attributes, int manualReset, int initialState, const char *name)
{
	event_handle *h = calloc(1, sizeof(event_handle));
	int existed = 0;
	char unnamed[64];
	(void)attributes;
	if (name == NULL || *name == 0)
	{
		static uint32_t counter;
		snprintf(unnamed, sizeof unnamed, "unnamed.%d.%u", (int)getpid(), __atomic_add_fetch(&counter, 1, __ATOMIC_RELAXED));
		name = unnamed;
	}
	shm_name_of(name, h->shm_name, sizeof h->shm_name);
	h->ev = open_event(h->shm_name, manualReset, initialState, &existed);
	if (h->ev == NULL)
	{
		last_error = (uint32_t)errno;
		free(h);
		return NULL;
	}
	h->magic = EVENT_MAGIC;
	last_error = existed ? ERROR_ALREADY_EXISTS : 0;
	return h;
}

static shared_event *event_of(void *handle)
{
	event_handle *h = handle;
	if (h == NULL || h->magic != EVENT_MAGIC)
	{
		last_error = ERROR_INVALID_HANDLE;
		return NULL;
	}
	return h->ev;
}

int SetEvent(void *handle)
{
	shared_event *ev = event_of(handle);
	if (ev == NULL)
		return 0;
	lock(ev);
	ev->signaled = 1;
	wake_all(ev);
	pthread_mutex_unlock(&ev->mutex);
	return 1;
}

int ResetEvent(void *handle)
{
	shared_event *ev = event_of(handle);
	if (ev == NULL)
		return 0;
	lock(ev);
	ev->signaled = 0;
	pthread_mutex_unlock(&ev->mutex);
	return 1;
}

/* Releases the threads waiting now (one for an auto-reset event) and leaves it not signaled. */
int PulseEvent(void *handle)
{
	shared_event *ev = event_of(handle);
	if (ev == NULL)
		return 0;
	lock(ev);
	ev->signaled = 0;
	if (ev->waiters > 0)
	{
		if (ev->manual)
			ev->pulses++;
		else
			ev->signaled = 1;
		wake_all(ev);
	}
	pthread_mutex_unlock(&ev->mutex);
	return 1;
}

uint32_t WaitForSingleObject(void *handle, uint32_t milliseconds)
{
	shared_event *ev = event_of(handle);
	struct timespec until;
	uint64_t pulses;
	uint32_t result = WAIT_OBJECT_0;
	int timedOut = 0;
	if (ev == NULL)
		return WAIT_FAILED;
	clock_gettime(CLOCK_MONOTONIC, &until);
	until.tv_sec += milliseconds / 1000;
	until.tv_nsec += (long)(milliseconds % 1000) * 1000000L;
	if (until.tv_nsec >= 1000000000L)
	{
		until.tv_sec++;
		until.tv_nsec -= 1000000000L;
	}
	lock(ev);
	pulses = ev->pulses;
	ev->waiters++;
	while (!ev->signaled && ev->pulses == pulses)
	{
		uint32_t seq = ev->seq;
		if (timedOut)
		{
			result = WAIT_TIMEOUT;
			break;
		}
		pthread_mutex_unlock(&ev->mutex);
		/* FUTEX_WAIT_BITSET takes the absolute CLOCK_MONOTONIC time */
		timedOut = syscall(SYS_futex, &ev->seq, FUTEX_WAIT_BITSET, seq,
			(milliseconds == INFINITE) ? NULL : &until, NULL, FUTEX_BITSET_MATCH_ANY) != 0 && errno == ETIMEDOUT;
		lock(ev);
	}
	ev->waiters--;
	if (result == WAIT_OBJECT_0 && ev->signaled && !ev->manual)
		ev->signaled = 0;
	pthread_mutex_unlock(&ev->mutex);
	return result;
}

int CloseHandle(void *handle)
{
	event_handle *h = handle;
	shared_event *ev = event_of(handle);
	int last;
	if (ev == NULL)
		return 0;
	lock(ev);
	last = (--ev->refs == 0);
	if (last)
	{
		ev->dead = 1;
		shm_unlink(h->shm_name);
	}
	pthread_mutex_unlock(&ev->mutex);
	munmap(ev, sizeof(shared_event));
	h->magic = 0;
	free(h);
	return 1;
}

/* ComputerNameNetBIOS and the physical forms give the host name in upper case; the DNS forms the
   host name, its domain or both. */
uint32_t GetComputerNameEx(uint32_t nameType, char *buffer, uint32_t *size)
{
	char host[256], out[512];
	char *dot;
	gethostname(host, sizeof host);
	host[255] = 0;
	dot = strchr(host, '.');
	switch (nameType)
	{
	case 0: case 4:
		snprintf(out, sizeof out, "%.15s", host);
		if ((dot = strchr(out, '.')) != NULL)
			*dot = 0;
		for (dot = out; *dot; dot++)
			if (*dot >= 'a' && *dot <= 'z')
				*dot = (char)(*dot - 'a' + 'A');
		break;
	case 1: case 5:
		snprintf(out, sizeof out, "%s", host);
		if ((dot = strchr(out, '.')) != NULL)
			*dot = 0;
		break;
	case 2: case 6:
		snprintf(out, sizeof out, "%s", dot ? dot + 1 : "");
		break;
	case 3: case 7:
		snprintf(out, sizeof out, "%s", host);
		break;
	default:
		last_error = 87;
		return 0;
	}
	if (buffer == NULL || *size <= strlen(out))
	{
		*size = (uint32_t)strlen(out) + 1;
		last_error = ERROR_MORE_DATA;
		return 0;
	}
	strcpy(buffer, out);
	*size = (uint32_t)strlen(out);
	return 1;
}

static const char *win_message(uint32_t code)
{
	switch (code)
	{
	case 0: return "The operation completed successfully.";
	case 5: return "Access is denied.";
	case 6: return "The handle is invalid.";
	case 31: return "A device attached to the system is not functioning.";
	case 52: return "A duplicate name exists on the network.";
	case 53: return "The network path was not found.";
	case 87: return "The parameter is incorrect.";
	case 124: return "The system call level is not correct.";
	case 183: return "Cannot create a file when that file already exists.";
	case 234: return "More data is available.";
	case 258: return "The wait operation timed out.";
	case 259: return "No more data is available.";
	case 1207: return "Cannot enumerate a noncontainer.";
	case 1208: return "An extended error has occurred.";
	case 1222: return "The network is not present or not started.";
	case 1326: return "The user name or password is incorrect.";
	case 1355: return "The specified domain either does not exist or could not be contacted.";
	case 1722: return "The RPC server is unavailable.";
	}
	return NULL;
}

/* FORMAT_MESSAGE_FROM_SYSTEM (0x1000) only: the text of a system error code. */
uint32_t FormatMessage(uint32_t flags, void *source, uint32_t messageId, uint32_t languageId,
	char *buffer, uint32_t size, void *arguments)
{
	const char *msg = win_message(messageId);
	(void)source; (void)languageId; (void)arguments;
	if (!(flags & 0x1000) || msg == NULL)
	{
		last_error = 317;
		return 0;
	}
	if (buffer == NULL || size <= strlen(msg) + 2)
	{
		last_error = 122;
		return 0;
	}
	snprintf(buffer, size, "%s\r\n", msg);
	return (uint32_t)strlen(buffer);
}
