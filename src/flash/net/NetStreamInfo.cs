namespace flash.net
{
	/// <summary>
	/// Read-only snapshot of stream statistics. Every value is fixed at construction and exposed
	/// only through getters.
	/// </summary>
	public class NetStreamInfo
	{
		private double m_currentBytesPerSecond;
		private double m_byteCount;
		private double m_maxBytesPerSecond;
		private double m_audioBytesPerSecond;
		private double m_audioByteCount;
		private double m_videoBytesPerSecond;
		private double m_videoByteCount;
		private double m_dataBytesPerSecond;
		private double m_dataByteCount;
		private double m_playbackBytesPerSecond;
		private double m_droppedFrames;
		private double m_audioBufferByteLength;
		private double m_videoBufferByteLength;
		private double m_dataBufferByteLength;
		private double m_audioBufferLength;
		private double m_videoBufferLength;
		private double m_dataBufferLength;
		private double m_srtt;
		private double m_audioLossRate;
		private double m_videoLossRate;

		/// <summary>
		/// All twenty arguments are positional doubles of the same type. Swapping two in a call
		/// compiles without error and silently mislabels the statistics.
		/// </summary>
		public NetStreamInfo( double curBPS, double byteCount, double maxBPS, double audioBPS, double audioByteCount, double videoBPS, double videoByteCount, double dataBPS, double dataByteCount, double playbackBPS, double droppedFrames, double audioBufferByteLength, double videoBufferByteLength, double dataBufferByteLength, double audioBufferLength, double videoBufferLength, double dataBufferLength, double srtt, double audioLossRate, double videoLossRate)
		{
			m_currentBytesPerSecond = curBPS;
			m_byteCount = byteCount;
			m_maxBytesPerSecond = maxBPS;
			m_audioBytesPerSecond = audioBPS;
			m_audioByteCount = audioByteCount;
			m_videoBytesPerSecond = videoBPS;
			m_videoByteCount = videoByteCount;
			m_dataBytesPerSecond = dataBPS;
			m_dataByteCount = dataByteCount;
			m_playbackBytesPerSecond = playbackBPS;
			m_droppedFrames = droppedFrames;
			m_audioBufferByteLength = audioBufferByteLength;
			m_videoBufferByteLength = videoBufferByteLength;
			m_dataBufferByteLength = dataBufferByteLength;
			m_audioBufferLength = audioBufferLength;
			m_videoBufferLength = videoBufferLength;
			m_dataBufferLength = dataBufferLength;
			m_srtt = srtt;
			m_audioLossRate = audioLossRate;
			m_videoLossRate = videoLossRate;
		}
		
		public double currentBytesPerSecond
		{
			get { return m_currentBytesPerSecond; }
		}

		public double byteCount
		{
			get { return m_byteCount; }
		}
		
		public double maxBytesPerSecond
		{
			get { return m_maxBytesPerSecond; }
		}
		
		public double audioBytesPerSecond
		{
			get { return m_audioBytesPerSecond; }
		}
		
		public double audioByteCount
		{
			get { return m_audioByteCount; }
		}
		
		public double videoBytesPerSecond
		{
			get { return m_videoBytesPerSecond; }
		}
		
		public double videoByteCount
		{
			get { return m_videoByteCount; }
		}
		
		public double dataBytesPerSecond
		{
			get { return m_dataBytesPerSecond; }
		}
		
		public double dataByteCount
		{
			get { return m_dataByteCount; }
		}
		
		public double playbackBytesPerSecond
		{
			get { return m_playbackBytesPerSecond; }
		}
		
		public double droppedFrames
		{
			get { return m_droppedFrames; }
		}
		
		public double audioBufferByteLength
		{
			get { return m_audioBufferByteLength; }
		}
		
		public double videoBufferByteLength
		{
			get { return m_videoBufferByteLength; }
		}
		
		public double dataBufferByteLength
		{
			get { return m_dataBufferByteLength; }
		}
		
		public double audioBufferLength
		{
			get { return m_audioBufferLength; }
		}
		
		public double videoBufferLength
		{
			get { return m_videoBufferLength; }
		}
		
		public double dataBufferLength
		{
			get { return m_dataBufferLength; }
		}
		
		/// <summary>
		/// Returns m_srtt under an upper-case name that differs from the constructor parameter's
		/// casing.
		/// </summary>
		public double SRTT
		{
			get { return m_srtt; }
		}
		
		public double audioLossRate
		{
			get { return m_audioLossRate; }
		}
		
		public double videoLossRate
		{
			get { return m_videoLossRate; }
		}
		
		/// <summary>
		/// Builds a space-separated "name=value" dump in a fixed field order. The order of the
		/// buffer fields here differs from the constructor's order.
		/// </summary>
		public string toString()
		{
			return "currentBytesPerSecond="+m_currentBytesPerSecond+
			" byteCount="+m_byteCount+
			" maxBytesPerSecond="+m_maxBytesPerSecond+
			" audioBytesPerSecond="+m_audioBytesPerSecond+
			" audioByteCount="+m_audioByteCount+
			" videoBytesPerSecond="+m_videoBytesPerSecond+
			" videoByteCount="+m_videoByteCount+
			" dataBytesPerSecond="+m_dataBytesPerSecond+
			"dataByteCount="+m_dataByteCount+
			" playbackBytesPerSecond="+m_playbackBytesPerSecond+
			" droppedFrames="+m_droppedFrames+
			" audioBufferLength="+m_audioBufferLength+
			"videoBufferLength="+m_videoBufferLength+
			" dataBufferLength="+m_dataBufferLength+
			" audioBufferByteLength="+m_audioBufferByteLength+
			" videoBufferByteLength="+m_videoBufferByteLength+
			"dataBufferByteLength="+m_dataBufferByteLength+
			" srtt="+m_srtt+
			" audioLossRate="+m_audioLossRate+
			" videoLossRate="+m_videoLossRate;
		}

	}

}
