namespace flash.net{
	/// <summary>
	/// String names for data formats. URLLoader itself compares against its own TEXT and TEXTURE
	/// fields.
	/// </summary>
	public class URLLoaderDataFormat
	{
		public const string TEXT = "text";
		public const string BINARY = "binary";
		public const string VARIABLES = "variables";

		public URLLoaderDataFormat ()
		{
		}
	}
}
