using System;
using System.Text;
using System.Net;
using System.Net.Sockets;
using BELMEDOR.Grouping.Exception;

namespace BELMEDOR.Net
{
	/// <summary>
	/// Sends an ICMP packet to an IP address and waits for a reply.
	/// </summary>
    public class PingClient
    {
        #region Class Members

        private const int SOCKET_ERROR = -1;
        private const int ICMP_ECHO = 0x8;
        private EndPoint    mSrcEndPoint;
        private byte[]      mPingPacket;
        private int         mTimeout;

        #endregion Class Members
        #region Class Construction

        /// <summary>
        /// Creates an instance of the PingClient class.
        /// </summary>
        public PingClient(): this(1000)
        {
        }


        /// <summary>
        /// Creates a PingClient instance.
        /// </summary>
        /// <param name="timeout">Length of time to wait for a response.</param>
        public PingClient(int timeout )
        {
            mTimeout = timeout;
            IPHostEntry serverHost = null;
            string host = null;

            // try to get the srcIPAddress
            try
            {
                host = Dns.GetHostName();
                serverHost = Dns.GetHostByName ( host );
            }
            catch ( Exception e )
            {
                throw new DNSException( ErrorCodeEnum.DNS_HOST_NOT_FOUND, host, e );
            }

            // create a source address
            mSrcEndPoint = new IPEndPoint(serverHost.AddressList[0], 0);

            // create the ping packet
            mPingPacket = CreatePacket();
        }

        /// <summary>
        /// Pings a host.
        /// </summary>
        /// <returns>Turnaround time in milliseconds.</returns>
        public int PingHost( IPAddress ipAddr )
        {
            return ( PingHost( mPingPacket, mSrcEndPoint,
                new IPEndPoint( ipAddr, 0 ), mTimeout ) );
        }


        /// <summary>
        /// Pings a host.
        /// </summary>
        /// <param name="host">Name of host.</param>
        /// <param name="timeout">Length of time to wait for a response.</param>
        /// <returns>Turnaround time in milliseconds.</returns>
        public static int PingHost( string host, int timeout )
        {
            // get host by name
            IPHostEntry serverHost;
            try
            {
                serverHost = Dns.GetHostByName ( host );
            }
            catch ( Exception e )
            {
                throw new DNSException( ErrorCodeEnum.DNS_HOST_NOT_FOUND, host, e );
            }

            // create the destination 
            IPEndPoint tgtEndPoint = new IPEndPoint(serverHost.AddressList[0], 0);

            // try to get the srcIPAddress
            IPHostEntry srcHost = null;
            string name = null;
            try
            {
                name = Dns.GetHostName();
                srcHost = Dns.GetHostByName ( name );
            }
            catch ( Exception e )
            {
                throw new DNSException( ErrorCodeEnum.DNS_HOST_NOT_FOUND, name, e );
            }

            // create a source address
            EndPoint srcEndPoint = new IPEndPoint(srcHost.AddressList[0], 0);

            // call the socket
            return ( PingHost ( srcEndPoint, tgtEndPoint, timeout ) );
        }

        /// <summary>
        /// Pings a host.
        /// </summary>
        /// <param name="ipAddr">IP address to send to.</param>
        /// <param name="timeout">Length of time to wait for a response.</param>
        /// <returns>Turnaround time in milliseconds.</returns>
        public static int PingHost( IPAddress ipAddr, int timeout )
        {
            // try to get the srcIPAddress
            IPHostEntry serverHost = null;
            EndPoint tgtEndPoint = new IPEndPoint(ipAddr, 0);
            string host = null;
            try
            {
                host = Dns.GetHostName();
                serverHost = Dns.GetHostByName ( host );
            }
            catch ( Exception e )
            {
                throw new DNSException( ErrorCodeEnum.DNS_HOST_NOT_FOUND, host, e );
            }

            // create a source address
            EndPoint srcEndPoint = new IPEndPoint(serverHost.AddressList[0], 0);

            // call the socket
            return ( PingHost ( srcEndPoint, tgtEndPoint, timeout ) );
        }

        /// <summary>
        /// Pings a host.
        /// </summary>
        /// <param name="srcAddr">IP address to send from.</param>
        /// <param name="tgtAddr">IP address to send to.</param>
        /// <param name="timeout">Length of time to wait for a response.</param>
        /// <returns>Turnaround time in milliseconds.</returns>
        public static int PingHost( IPAddress srcAddr, IPAddress tgtAddr, int timeout )
        {
            EndPoint srcEndPoint = new IPEndPoint ( srcAddr, 0 );
            EndPoint tgtEndPoint = new IPEndPoint ( tgtAddr, 0 );

            // get the required IP addresses
            return ( PingHost ( srcEndPoint, tgtEndPoint, timeout ) );
        }

        private static int PingHost( EndPoint srcEndPoint, EndPoint tgtEndPoint, int timeout )
        {
            // create the ping packet
            byte[] pingPacket = CreatePacket();
            return ( PingHost ( pingPacket, srcEndPoint, tgtEndPoint, timeout ) );
        }

        private static int PingHost( byte[] sendbuf, EndPoint srcEndPoint, EndPoint tgtEndPoint, int timeout )
        {
            int sent = 0;
            int startTicks = 0;
            int execTime = 0;

            // create the socket
            Socket sock = null;

            try
            {
                // A raw ICMP socket is used, which Windows normally allows only for
                // administrators.
                sock = new Socket(AddressFamily.InterNetwork,
                    SocketType.Raw, ProtocolType.Icmp);

                // set the tiemout on the receiving side
                sock.SetSocketOption ( SocketOptionLevel.Socket,
                    SocketOptionName.ReceiveTimeout,
                    timeout);

                startTicks = System.Environment.TickCount;

                // send the bytes
                if ( ( sent = sock.SendTo(sendbuf, sendbuf.Length,
                    SocketFlags.None, tgtEndPoint ) ) == SOCKET_ERROR )
                {
                    throw new PingException( ErrorCodeEnum.SOCKET_SEND_ERROR );
                }

                // receive the bytes
                byte[] recvBuf = new Byte[256];
                Int32 recd = 0;

                bool foundResponse = false;

                while ( !foundResponse )
                {
                    // Waits for the rest of the timeout before giving up. A reply that takes
                    // longer raises PING_HOST_NOT_RESPONDING.
                    if ( sock.Available == 0 )
                    {
                        // wait for the remaining time and check again
                        int remaining = timeout - ( System.Environment.TickCount - startTicks );
                        if ( remaining > 0 )
                        {
                            sock.Poll( Math.Min( remaining, int.MaxValue / 1000 ) * 1000, SelectMode.SelectRead );
                        }
                    }

                    if ( sock.Available == 0 )
                    {
                        // still nothing, throw an exception stating that there were no bytes available
                        throw new PingException(
                            ErrorCodeEnum.PING_HOST_NOT_RESPONDING );
                    }

                    // srcEndPoint is overwritten with the sender of the datagram. Any ICMP packet
                    // that arrives counts as the reply.
                    recd = sock.ReceiveFrom(recvBuf, 256, 0, ref srcEndPoint);
                    if ( recd == SOCKET_ERROR )
                    {
                        throw new PingException( ErrorCodeEnum.PING_HOST_NOT_RESPONDING );
                    }
                    if ( recd > 0 )
                    {
                        foundResponse = true;
                    }
                    // The elapsed time comes from Environment.TickCount, so it is only as precise
                    // as the system tick.
                    execTime = System.Environment.TickCount - startTicks;
                    if ( !foundResponse && execTime > timeout )
                    {
                        throw new PingException( ErrorCodeEnum.PING_TIMEOUT );
                    }
                }
            }
            catch ( Exception e )
            {
                throw e;
            }
            finally
            {
                if ( sock != null )
                {
                    sock.Close();
                }
            }

            // return the difference in process ticks
            return ( execTime );
        }
        #endregion Class Construction
        #region internal packet utilities

        /// <summary>
        /// Builds an 8-byte echo header plus 32 payload bytes, 40 bytes in all. The checksum is
        /// computed with the checksum field at zero, then the packet is serialized again with the
        /// result.
        /// </summary>
        private static byte[] CreatePacket ()
        {
            int packetSize = 0;
            int pingDataSize = 0;
            IcmpPacket icmpPacket = new IcmpPacket ();
            icmpPacket.Type = ICMP_ECHO;
            icmpPacket.SubCode = 0;
            icmpPacket.CheckSum = UInt16.Parse("0");
            icmpPacket.Identifier  = UInt16.Parse("45");
            icmpPacket.SequenceNumber = UInt16.Parse("0");

            // total array of bytes
            pingDataSize = 32;
            icmpPacket.Data = new byte[pingDataSize];

            // data
            for ( int i = 0; i < pingDataSize; i++)
            {
                icmpPacket.Data[i] = (byte) '#';
            }

            // the packet total size (icmp packet = 8 bytes + data size)
            packetSize = pingDataSize + 8;

            // create an array of bytes to hold the packet
            byte[] sendBytes = new byte[packetSize];

            int serializeSize = 0;
            serializeSize = Serialize( icmpPacket, sendBytes, packetSize, pingDataSize );

            if ( serializeSize == -1 )
            {
                throw new PingException( ErrorCodeEnum.ICMP_PACKET_CREATION_ERROR );
            }

            // calculate the checksum
            // convert the array to ushort
            double convertLen = Convert.ToDouble ( serializeSize );
            double divUpper = convertLen / 2;
            double upperBound = Math.Ceiling ( divUpper );
            // The length is rounded up to whole 16-bit words: 40 bytes gives 20 words. With an odd
            // length, the last ToUInt16 would read past the array.
            int arrayLen = Convert.ToInt32 ( upperBound );

            ushort[] chksumBuff = new ushort[arrayLen];
            int j = 0;
            for ( int i = 0; i < arrayLen; i++)
            {
                chksumBuff[i] = BitConverter.ToUInt16 (sendBytes, j );
                j += 2;
            }

            ushort check_sum = checksum ( chksumBuff, arrayLen );

            // assign it to our structure
            icmpPacket.CheckSum = check_sum;

            // now write the bytes array
            byte[] Buffer = new byte[packetSize];
            serializeSize = Serialize( icmpPacket, Buffer, packetSize, pingDataSize );

            if ( serializeSize == -1 )
            {
                throw new PingException( ErrorCodeEnum.ICMP_PACKET_CREATION_ERROR );
            }
            return ( Buffer );
        }

        /// <summary>
        /// Fields are written in header order: type, code, checksum, id, sequence, then data.
        /// BitConverter uses the machine byte order for the 16-bit fields. Returns -1 when the
        /// total length differs from packetSize.
        /// </summary>
        private static int Serialize(IcmpPacket packet, byte[] Buffer, int packetSize, int pingDataSize)
        {
            int ret = 0;
            int len = 0;

            byte[] b_type = new byte[1];
            b_type[0] = packet.Type;

            byte[] b_code = new byte[1];
            b_code[0] = packet.SubCode;

            byte[] b_cksum = BitConverter.GetBytes ( packet.CheckSum );

            byte[] b_id = BitConverter.GetBytes ( packet.Identifier );

            byte[] b_seq = BitConverter.GetBytes ( packet.SequenceNumber );

            // copy to the passed buffer
            Array.Copy(b_type, 0, Buffer, len, b_type.Length);
            len += b_type.Length;
            Array.Copy(b_code, 0, Buffer, len, b_code.Length);
            len += b_code.Length;
            Array.Copy(b_cksum, 0, Buffer, len, b_cksum.Length);
            len += b_cksum.Length;
            Array.Copy(b_id, 0, Buffer, len, b_id.Length);
            len += b_id.Length;
            Array.Copy(b_seq, 0, Buffer, len, b_seq.Length);
            len += b_seq.Length;
            Array.Copy(packet.Data, 0, Buffer, len, pingDataSize);
            len += pingDataSize;

            if ( len != packetSize )
            {
                ret = -1;
                return ( ret );
            }

            ret = len;
            return ( ret );
        }

        /// <summary>
        /// Sums the 16-bit words and folds the carries back in twice, as the Internet checksum
        /// does. For example, 0x1FFFE folds to 0xFFFF, and its complement is 0.
        /// </summary>
        public static ushort checksum(ushort[] buffer, int size )
        {
            int cksum = 0;
            int j = 0;
            while ( size > 0 )
            {
                cksum += Convert.ToInt32 ( buffer[j] );
                j++;
                size--;
            }
            cksum = (cksum >> 16) + (cksum & 0xffff);
            cksum += (cksum >> 16);

            return ( (ushort) ~cksum );
        }
        #endregion internal packet utilities
    }

    public class IcmpPacket
    {
        /// <summary>
        /// ICMP message type, 8 for an echo request.
        /// </summary>
        public byte    Type;

        /// <summary>
        /// Subcode of the packet, must be 0
        /// </summary>
        public byte    SubCode;

        /// <summary>
        /// Check sum of the packet (Serialized bytes including ping data bytes).
        /// </summary>
        public ushort  CheckSum;

        /// <summary>
        /// Identifier value, used to caputre ICMP packets.
        /// </summary>
        public ushort  Identifier;

        /// <summary>
        /// Contains the sequence number for the packet.
        /// </summary>
        public ushort  SequenceNumber;

        /// <summary>
        /// Payload.
        /// </summary>
        public byte[] Data;

        /// <summary>
        /// Creates an instance of the IcmpPacket class.
        /// </summary>
        public IcmpPacket ()
        {
        }
    }
}
