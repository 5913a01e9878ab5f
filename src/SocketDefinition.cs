using System;
using System.Net.Sockets;


namespace SquawkBox
{
    /// <summary>
    /// This class is used to store the socket and data definitions required.
    /// </summary>
    public class SocketDefinition
    {
        // Constant for packet allocation 1024 bytes
        private const int KSocketPacketSize = 1024;
        // Constant for message buffer size
        private const int KSocketMessageBufferSize = 8192;	//Size of buffer that message is stored in
        // Socket that will be used to talk to FSIPC
        private System.Net.Sockets.Socket iSocket;
        // Buffer that stores all of the bytes to be sent
        private char[] iMessageBuffer;
        // Index into the buffer to store the current data 
        private int iMsgIndex;
        // Callback given to the receive data socket command to store the data
        // in the buffer
        private AsyncCallback iPfnCallBack;
        // Socket given to the receive data socket command to store the data 
        // in the buffer
        private IAsyncResult iResult;
        // Form used so that a message box can be displayed if there is an 
        // error
        private SquawkForm iParentForm;

        /// <summary>
        /// Constructor used that allocates a new Socket and sets up the buffer ready to 
        /// receive data from the connection.
        /// </summary>
        /// <param name="parentForm">Form used to display any unexpected exceptions</param>
        public SocketDefinition(SquawkForm parentForm)
        {
            iParentForm = parentForm;
            // IPv4 TCP stream socket. It is created once per instance and is not recreated after a
            // disconnect.
            iSocket = new System.Net.Sockets.Socket(AddressFamily.InterNetwork,
                                            SocketType.Stream,
                                            ProtocolType.Tcp);
            // Allocate the memory for the buffer index into it.
            iMessageBuffer = new char[KSocketMessageBufferSize];
            // Store the message from the start of the buffer
            iMsgIndex = 0;
        }

        /// <summary>
        /// Read-only proeprty for the underlying socket to this class
        /// </summary>
        public IntPtr Handle
        {
            get
            {
                if (iSocket == null)
                {
                    // Zero stands for no socket, after DisconnectFromSocket has run.
                    return (IntPtr)0;
                }
                else
                {
                    return iSocket.Handle;
                }
            }
        }

        /// <summary>
        /// Connect to the specified FSIPC server, return the result of the 
        /// connection.  It can potentially take a couple of seconds for Windows to 
        /// complete this call.
        /// </summary>
        /// <param name="ipAddress">a string IP address of the server or the 
        /// server name as long as it can be resolved by the network</param>
        /// <param name="portNo">integer denotation of the port number eg 2009</param>
        /// <returns></returns>
        public bool ConnectToSocket(string ipAddress, int portNo)
        {
            bool convertDomainToAddress = false;
            int i;
            System.Net.IPHostEntry hostInfo;

            // Any character other than a digit or '.' makes the text be treated as a host name. An
            // empty string skips this loop and is then reported as no IP address.
            for (i = 0; i < ipAddress.Length; i++)
            {
                if (!char.IsDigit(ipAddress[i]) && ipAddress[i] != '.')
                {
                    convertDomainToAddress = true;
                    break;
                }
            }
            if (convertDomainToAddress)
            {
                hostInfo = null;
                try
                {
                    hostInfo = System.Net.Dns.GetHostEntry(ipAddress);
                }
                catch { }

                if (hostInfo == null)
                {
                    string str = "Can not resolve the domain \"" + ipAddress + "\" to an IP address\n\nDomain ignored!";
                    System.Windows.Forms.MessageBox.Show(str, "Connection problem");
                    return false;
                }
                // Uses the first IPv4 resolved address, which the IPv4 socket created in the
                // constructor can reach, else the first one.
                ipAddress = (Array.Find(hostInfo.AddressList, a => a.AddressFamily == AddressFamily.InterNetwork) ?? hostInfo.AddressList[0]).ToString();

            }

            // Convert the ipAddress to the internal format (bytes)
            System.Net.IPAddress serverAddress;
            if (!System.Net.IPAddress.TryParse(ipAddress, out serverAddress))
            {
                System.Windows.Forms.MessageBox.Show("\"" + ipAddress + "\" is not an IP address\n\nAddress ignored!", "Connection problem");
                return false;
            }
            System.Net.IPEndPoint connectMachineInfo = new System.Net.IPEndPoint(serverAddress, portNo);

            // Call the connect function.
            try
            {
               iSocket.Connect(connectMachineInfo);
            }
            catch (System.Net.Sockets.SocketException se)
            {
           
                string message = "Connection failed to " + ipAddress + ":" + portNo + "    Error:" + se.SocketErrorCode.ToString();
                System.Windows.Forms.MessageBox.Show(message, "Connection problem");
                // The socket is closed and set to null, so this instance cannot connect again.
                // Handle then returns zero and Connected returns false.
                DisconnectFromSocket();
                return false;
            }

            // The receive is only started after a successful connect. Each call to WaitForData
            // queues one receive, so the data handler is expected to call it again.
            if (iSocket.Connected)
            {
                WaitForData();
            }
            return true;
        }

        /// <summary>
        /// Close the connection to the server and free up all memory being used.
        /// </summary>
        public void DisconnectFromSocket()
        {
            if (iSocket != null)
            {
                iSocket.Close();
            }
            // Null marks the instance as disconnected. Connected and Handle check for it.
            iSocket = null;
        }

        /// <summary>
        /// Read only property returning whether we are still connected to the sever
        /// </summary>
        /// <returns>whether the connection is still open (true) or not (false)</returns>
        public bool Connected()
        {
            // Short-circuit evaluation avoids dereferencing the socket after a disconnect.
            return (iSocket != null) && iSocket.Connected;
        }

        /// <summary>
        /// A class used to allow us to pass around extra data with a  Socket.
        /// </summary>
        public class SocketPacket
        {
            // Socket that we are passing around
            public System.Net.Sockets.Socket thisSocket;
            // Buffer that we are going to write our data into
            public byte[] dataBuffer = new byte[KSocketPacketSize];
        }

        /// <summary>
        /// Install a callback so that it will trigger when there is data to be processed
        /// </summary>
        public void WaitForData()
        {
            try
            {
                // If it has not already been created, setup the callback function 
                // that will be called when a message is recived from the wire.
                if (iPfnCallBack == null)
                {
                    // The delegate is created once and reused for every later receive.
                    iPfnCallBack = new AsyncCallback(iParentForm.OnDataReceived);
                }

                // Allocate some storage space for when the message callback has completed
                SocketPacket theSocPkt = new SocketPacket();

                // Never use the socket in the SocketPacket as send/receive need to use the same socket
                // object here (if you get it from different objects there are all sorts of weird errors)
                theSocPkt.thisSocket = iSocket;

                // Now go and wait for the data to turn up
                if (iSocket != null)
                {
                    iResult = iSocket.BeginReceive(theSocPkt.dataBuffer, 0, theSocPkt.dataBuffer.Length,
                                             SocketFlags.None, iPfnCallBack, theSocPkt);
                }
            }
            catch (SocketException se)
            {
                System.Windows.Forms.MessageBox.Show(se.Message);
            }
        }

        /// <summary>
        /// Used to store each character that is received from the 
        /// socket so that a complete block can be processed later.
        /// </summary>
        /// <param name="charToStore">the character to store up</param>
        /// <returns>true if successful, otherwise false</returns>
        public bool StoreChar(char charToStore)
        {
            // Guards against overflow. Once 8192 characters are held without a message being
            // removed, every further character is refused and the caller gets false.
            if (iMsgIndex < 0 || iMsgIndex >= iMessageBuffer.Length)
            {
                return false;
            }
            iMessageBuffer[iMsgIndex++] = charToStore;
            return true;
        }

        /// <summary>
        /// Calculate how many characters are in the message buffer
        /// ready to be processed.
        /// </summary>
        /// <returns>the number of bytes in the message bufftr</returns>
        public int CharsInBuffer()
        {
            return iMsgIndex;
        }

        /// <summary>
        /// Pull out one of the characters of the buffer so that we can search it
        /// </summary>
        /// <param name="posn">the byte number to reutrn</param>
        /// <returns>the character at the position specified</returns>
        public char CharAtBufferPosn(int posn)
        {
            return iMessageBuffer[posn];
        }

        /// <summary>
        /// Copy the contents of the buffer to a junk variable so that the buffer can be reused.
        /// Note: we can safely use line-feed (\n) becuase STX/ETX and CR can not occur within a string
        /// Note: we can safely use CR becuase CR can not occur woth STX/ETX
        /// </summary>
        /// <param name="endOfMsgIndex">index of the end of the string we want to return</param>
        /// <returns></returns>
        public string GetCompleteMessage(int endOfMsgIndex)
        {
            // Takes characters 0 to endOfMsgIndex-1 only. The buffer is left unchanged, so
            // RemoveMessage must be called with the same index to drop the message.
            return new string(iMessageBuffer, 0, endOfMsgIndex);
        }


        /// <summary>
        /// Remove the message by moving the data that is not yet processed to the front of 
        /// the array.
        /// </summary>
        /// <param name="endOfMsgIndex">the index into the array for the end of the message</param>
        public void RemoveMessage(int endOfMsgIndex)
        {
            // Calculate the number of outstanding characters in the buffer
            int numOutstanding = iMsgIndex - endOfMsgIndex;

            // Copy all of the remaining characters to the front of the buffer
            for (int i = 0; i < numOutstanding; i++)
            {
                // The copy runs forwards, which is correct because the source index is always
                // ahead of the destination. endOfMsgIndex must not exceed the stored count, or
                // numOutstanding goes negative and the index becomes negative, after which
                // StoreChar refuses all input.
                iMessageBuffer[i] = iMessageBuffer[i + endOfMsgIndex];
            }
            // Reset the buffer index for the next char to be stored
            iMsgIndex = numOutstanding;
        }

        /// <summary>
        /// For the debug command
        /// </summary>
        /// <param name="msgToSet">the new data to appear in the message buffer</param>
        public int SetMessageBuffer(string msgToSet)
        {
            // No length check. A string longer than 8192 characters throws
            // IndexOutOfRangeException part way through, leaving the buffer partly overwritten.
            for (int i = 0; i < msgToSet.Length; i++)
            {
                iMessageBuffer[i] = msgToSet[i];
            }
            iMsgIndex = msgToSet.Length;
            return msgToSet.Length;
        }

        /// <summary>
        /// Check the incomming message - there are sometimes some minor bugs in the European version of 
        /// FS (and by inheritance FSIPC) that we need to fix here.
        /// </summary>
        /// <param name="endOfMsgIndex">the length of the nessage to convert</param>
        /// <returns>true if we made a change, otherwise false</returns>
        public bool FixEuropeanNumbers(int endOfMsgIndex)
        {
            int i;
            int numCommas = 0;

            for (i = 0; i < endOfMsgIndex; i++)
            {
                if (iMessageBuffer[i] == ',') numCommas++;
            }
            // Taken as a flight plan data message only when the whole message holds more than 21
            // commas and the fifth character is '3'. The check reads index 4 whatever the length,
            // so the buffer must already hold at least five characters.
            if (numCommas > 21 && iMessageBuffer[4] == '3')
            {	// looks like we are in a GetFlightPlanData message.
                // this would be easier split the fixup below.
                numCommas = 0;
                // Walks from the last character back toward the start. Index 0 is never examined.
                // For a message ending "a,b,c,d,e,f,g,h,i,j", the 7th and 9th commas counted from
                // the end become dots and the rest stay.
                for (i = endOfMsgIndex - 1; i > 0; i--)
                {	// Search back along the message and convert the 9th and 7th commas to dots
                    if (iMessageBuffer[i] == ',')
                    {
                        numCommas++;
                        if (numCommas == 7 || numCommas == 9)
                        {
                            iMessageBuffer[i] = '.';
                        }
                    }
                    // Once the 9th comma from the end is converted, nothing earlier in the message
                    // is touched. If fewer than nine commas are found in the backward walk, the
                    // loop ends and false is returned even though the 7th may have changed.
                    if (numCommas >= 9)
                    {   // return as we are second from the back
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
