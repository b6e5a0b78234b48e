/*
 * Copies one raw Android resource to a file path, but only if that file does not exist yet. Copy
 * streams the resource into a newly created file in 1024-byte chunks. On any failure it deletes
 * the partial output and rethrows.
 */
using System;
using System.IO;

using Android.Content;

using BelleRio.Mobile.Shared;

namespace BelleRio.Mobile.Android
{
	public class AndroidResourceCopier : ICopyAFile
	{
		
		private readonly Context _context;
		private readonly int _resourceID;
		private readonly string _outputFilePath;
		
		public AndroidResourceCopier(Context context, int resourceID, string outputFilePath)
		{
			
			if (context == null) {
				throw new ArgumentNullException("context");
			}
			
			if (String.IsNullOrWhiteSpace(outputFilePath)) {
				throw new ArgumentException("outputFilePath");
			}
			
			_context = context;
			_resourceID = resourceID;
			_outputFilePath = outputFilePath;
			
		}
		
		public void Copy()
		{
			
			// Existence is the only test, so a file left by an earlier copy is never refreshed.
			if (File.Exists(_outputFilePath)) {
				return;
			}
			
			using (var inputStream = _context.Resources.OpenRawResource(_resourceID))
			using (var outputStream = new FileStream(_outputFilePath, FileMode.CreateNew))
			{
				try {
					var buffer = new byte[1024];
					int bytesRead;
					
					while ((bytesRead = inputStream.Read(buffer, 0, buffer.Length)) > 0) {
						outputStream.Write(buffer, 0, bytesRead);
					}
					
					outputStream.Flush();
					outputStream.Close();
				}
				catch {
					// a part-copied file would pass for the database at the next start
					outputStream.Close();
					File.Delete(_outputFilePath);
					throw;
				}
				
				inputStream.Close();
			}
			
		}
		
	}
}
