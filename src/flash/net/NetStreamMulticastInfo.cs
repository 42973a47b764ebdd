namespace flash.net
{
	/// <summary>
	/// Read-only snapshot of multicast statistics grouped as send/receive rates, peer push and
	/// request counters, then server and IP multicast counters.
	/// </summary>
	public class NetStreamMulticastInfo
	{
		private double m_sendDataBytesPerSecond;
		private double m_sendControlBytesPerSecond;
		private double m_receiveDataBytesPerSecond;
		private double m_receiveControlBytesPerSecond;

		private double m_bytesPushedToPeers;
		private double m_fragmentsPushedToPeers;
		private double m_bytesRequestedByPeers;
		private double m_fragmentsRequestedByPeers;
		private double m_bytesPushedFromPeers;
		private double m_fragmentsPushedFromPeers;
		private double m_bytesRequestedFromPeers;
		private double m_fragmentsRequestedFromPeers;
		
		private double m_sendControlBytesPerSecondToServer;
		private double m_receiveDataBytesPerSecondFromServer;
		private double m_bytesReceivedFromServer;
		private double m_fragmentsReceivedFromServer;
		private double m_receiveDataBytesPerSecondFromIPMulticast;
		private double m_bytesReceivedFromIPMulticast;
		private double m_fragmentsReceivedFromIPMulticast;

		/// <summary>
		/// Nineteen positional doubles. The argument order must match the assignment order below,
		/// because the compiler cannot catch a swap between two doubles.
		/// </summary>
		public NetStreamMulticastInfo( double sendDataBytesPerSecond, double sendControlBytesPerSecond, double receiveDataBytesPerSecond, double receiveControlBytesPerSecond, double bytesPushedToPeers, double fragmentsPushedToPeers, double bytesRequestedByPeers, double fragmentsRequestedByPeers, double bytesPushedFromPeers, double fragmentsPushedFromPeers, double bytesRequestedFromPeers, double fragmentsRequestedFromPeers, double sendControlBytesPerSecondToServer, double receiveDataBytesPerSecondFromServer, double bytesReceivedFromServer, double fragmentsReceivedFromServer, double receiveDataBytesPerSecondFromIPMulticast, double bytesReceivedFromIPMulticast, double fragmentsReceivedFromIPMulticast)
		{
			m_sendDataBytesPerSecond = sendDataBytesPerSecond;
			m_sendControlBytesPerSecond = sendControlBytesPerSecond;
			m_receiveDataBytesPerSecond = receiveDataBytesPerSecond;
			m_receiveControlBytesPerSecond = receiveControlBytesPerSecond;
			m_bytesPushedToPeers = bytesPushedToPeers;
			m_fragmentsPushedToPeers = fragmentsPushedToPeers;
			m_bytesRequestedByPeers = bytesRequestedByPeers;
			m_fragmentsRequestedByPeers = fragmentsRequestedByPeers;
			m_bytesPushedFromPeers = bytesPushedFromPeers;
			m_fragmentsPushedFromPeers = fragmentsPushedFromPeers;
			m_bytesRequestedFromPeers = bytesRequestedFromPeers;
			m_fragmentsRequestedFromPeers = fragmentsRequestedFromPeers;
			m_sendControlBytesPerSecondToServer = sendControlBytesPerSecondToServer;
			m_receiveDataBytesPerSecondFromServer = receiveDataBytesPerSecondFromServer;
			m_bytesReceivedFromServer = bytesReceivedFromServer;
			m_fragmentsReceivedFromServer = fragmentsReceivedFromServer;
			m_receiveDataBytesPerSecondFromIPMulticast = receiveDataBytesPerSecondFromIPMulticast;
			m_bytesReceivedFromIPMulticast = bytesReceivedFromIPMulticast;
			m_fragmentsReceivedFromIPMulticast = fragmentsReceivedFromIPMulticast;
		}
		
		public double sendDataBytesPerSecond
		{
			get { return m_sendDataBytesPerSecond; }
		}
		
		public double sendControlBytesPerSecond
		{
			get { return m_sendControlBytesPerSecond; }
		}

		public double receiveDataBytesPerSecond
		{
			get { return m_receiveDataBytesPerSecond; }
		}
		
		public double receiveControlBytesPerSecond
		{
			get { return m_receiveControlBytesPerSecond; }
		}
		
		public double bytesPushedToPeers
		{
			get { return m_bytesPushedToPeers; }
		}
		
		public double fragmentsPushedToPeers
		{
			get { return m_fragmentsPushedToPeers; }
		}
		
		public double bytesRequestedByPeers
		{
			get { return m_bytesRequestedByPeers; }
		}
		
		public double fragmentsRequestedByPeers
		{
			get { return m_fragmentsRequestedByPeers; }
		}
		
		public double bytesPushedFromPeers
		{
			get { return m_bytesPushedFromPeers; }
		}
		
		public double fragmentsPushedFromPeers
		{
			get { return m_fragmentsPushedFromPeers; }
		}
		
		public double bytesRequestedFromPeers
		{
			get { return m_bytesRequestedFromPeers; }
		}
		
		public double fragmentsRequestedFromPeers
		{
			get { return m_fragmentsRequestedFromPeers; }
		}
		
		public double sendControlBytesPerSecondToServer
		{
			get { return m_sendControlBytesPerSecondToServer; }
		}
		
		public double receiveDataBytesPerSecondFromServer
		{
			get { return m_receiveDataBytesPerSecondFromServer; }
		}
		
		public double bytesReceivedFromServer
		{
			get { return m_bytesReceivedFromServer; }
		}
		
		public double fragmentsReceivedFromServer
		{
			get { return m_fragmentsReceivedFromServer; }
		}
		
		public double receiveDataBytesPerSecondFromIPMulticast
		{
			get { return m_receiveDataBytesPerSecondFromIPMulticast; }
		}
		
		public double bytesReceivedFromIPMulticast
		{
			get { return m_bytesReceivedFromIPMulticast; }
		}
		
		public double fragmentsReceivedFromIPMulticast
		{
			get { return m_fragmentsReceivedFromIPMulticast; }
		}
		
		/// <summary>
		/// Emits "name=value" pairs in the same order as the constructor parameters, which makes
		/// the output easy to line up with a call site.
		/// </summary>
		public string toString()
		{
			return "sendDataBytesPerSecond="+m_sendDataBytesPerSecond+
			" sendControlBytesPerSecond="+m_sendControlBytesPerSecond+
			" receiveDataBytesPerSecond="+m_receiveDataBytesPerSecond+
			" receiveControlBytesPerSecond="+m_receiveControlBytesPerSecond+
			" bytesPushedToPeers="+m_bytesPushedToPeers+
			" fragmentsPushedToPeers="+m_fragmentsPushedToPeers+
			" bytesRequestedByPeers="+m_bytesRequestedByPeers+
			" fragmentsRequestedByPeers="+m_fragmentsRequestedByPeers+
			" bytesPushedFromPeers="+m_bytesPushedFromPeers+
			" fragmentsPushedFromPeers="+m_fragmentsPushedFromPeers+
			" bytesRequestedFromPeers="+m_bytesRequestedFromPeers+
			" fragmentsRequestedFromPeers="+m_fragmentsRequestedFromPeers+
			" sendControlBytesPerSecondToServer="+m_sendControlBytesPerSecondToServer+
			" receiveDataBytesPerSecondFromServer="+m_receiveDataBytesPerSecondFromServer+
			" bytesReceivedFromServer="+m_bytesReceivedFromServer+
			" fragmentsReceivedFromServer="+m_fragmentsReceivedFromServer+
			" receiveDataBytesPerSecondFromIPMulticast="+m_receiveDataBytesPerSecondFromIPMulticast+
			" bytesReceivedFromIPMulticast="+m_bytesReceivedFromIPMulticast+
			" fragmentsReceivedFromIPMulticast="+m_fragmentsReceivedFromIPMulticast;
		}
		
	}
}
