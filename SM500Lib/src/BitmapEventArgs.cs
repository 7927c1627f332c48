/*
 * Two event-argument types pass an image and a text description to event handlers: one carries a
 * WPF BitmapFrame, the other a MemoryStream. Each value is set once in the constructor and exposed
 * read-only.
 */
using System;

namespace SM500Lib
{
	public class BitmapEventArgs : EventArgs
	{
		#region Fields (2) 

		private System.Windows.Media.Imaging.BitmapFrame _Frame;
		private string _Description;

		#endregion Fields 
		#region Constructors (1) 

		public BitmapEventArgs(System.Windows.Media.Imaging.BitmapFrame frame, string description)
		{
			// Both values are stored as passed, with no null check.
			_Frame = frame;
			_Description = description;
		}

		#endregion Constructors 
		#region Properties (2) 

		public System.Windows.Media.Imaging.BitmapFrame Frame
		{
			get { return _Frame; }
		}

		public string Description
		{
			get { return _Description; }
		}

		#endregion Properties 

	}

	public class StreamEventArtgs : EventArgs
	{
		#region Fields (2) 

		private System.IO.MemoryStream _ImgStream;
		private string _Description;

		#endregion Fields 

		#region Constructors (1) 

		public StreamEventArtgs(System.IO.MemoryStream stream, string description)
		{
			// Only the stream reference is kept, so handlers share the raiser's stream object and
			// its current position.
			_ImgStream = stream;
			_Description = description;
		}

		#endregion Constructors 

		#region Properties (2) 

		public System.IO.MemoryStream ImgStream
		{
			get { return _ImgStream; }
		}

		public string Description
		{
			get { return _Description; }
		}

		#endregion Properties 

	}
}
