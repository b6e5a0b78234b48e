/*
 * Copies one fixed file path to another. Both paths are validated at construction, and the copy is
 * skipped when the destination already exists.
 */
using System;
using System.IO;

namespace BelleRio.Mobile.Shared
{
    public class FileStreamFileCopier : ICopyAFile
    {
        private readonly string _inputFilePath;
        private readonly string _outputFilePath;

        public FileStreamFileCopier(string inputFilePath, string outputFilePath)
        {
            // Whitespace-only paths are rejected too, before any file-system call.
            if (string.IsNullOrWhiteSpace(inputFilePath))
            {
                throw new ArgumentException("inputFilePath must not be null, empty, or whitespace.");
            }

            if (string.IsNullOrWhiteSpace(outputFilePath))
            {
                throw new ArgumentException("outputFilePath must not be null, empty, or whitespace.");
            }

            _inputFilePath = inputFilePath;
            _outputFilePath = outputFilePath;
        }

        /// <summary>
        /// Copies the input file stream to the output path
        /// </summary>
        public void Copy()
        {
            // An existing destination is left untouched, so repeated calls copy at most once and
            // never overwrite. File.Copy without the overwrite flag would throw on an existing
            // target.
            if (File.Exists(_outputFilePath))
            {
                return;
            }

            File.Copy(_inputFilePath, _outputFilePath);
        }
    }
}
