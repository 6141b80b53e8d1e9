/*
 * Raises the eNewNumber event by calling each subscribed handler separately and unsubscribing any
 * handler that throws, so one failing handler cannot stop the others.
 */
using System;
using LORRITOR.Sitekeeper.Events;

namespace LORRITOR.Sitekeeper.SKAPI
{
	public class MyClass: MarshalByRefObject
	{
		private MyClass myclass1 = null;
		public event  NewNumber eNewNumber;
		
		public MyClass()
		{

		}
		public void SetMyClass(MyClass _myclass)
		{
			myclass1 = _myclass;
		}
		public void FireEvent(int num)
		{
			if (eNewNumber == null)
				return;
			// iterate through the handlers. If a delegate is not reachable
			// it is removed
			Delegate[] invokeList = eNewNumber.GetInvocationList();
			NewNumber newnum = null;
			foreach(Delegate del in invokeList)
			{
				try
				{
					newnum = (NewNumber)del;
					newnum(num);
				}
				catch(System.Exception)
				{
					// Removing the handler here does not disturb the loop, because the loop walks
					// the invokeList array that was taken before it started.
					eNewNumber -= newnum;
				}
			}
		}
	}
}
