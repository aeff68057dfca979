/*
 * The record stored for each document, plus three read-only display strings; JsonIgnore keeps
 * those derived strings out of the serialized JSON, so only the stored fields are written.
 */
using System;
using Newtonsoft.Json;

namespace AnyPDF.Models
{
    /// <summary>
    /// A document's record in the database; the Display properties are what the list shows.
    /// </summary>
    public class FirebaseFileInfo
    {
        public string Id { get; set; }

        public string FileName { get; set; }

        public string FilePath { get; set; }

        public string ThumbnailPath { get; set; }

        public int PageCount { get; set; }

        public long FileSize { get; set; }

        public DateTime CreatedDate { get; set; }

        public DateTime UpdatedDate { get; set; }

        [JsonIgnore]
        public string DisplayUpdatedTime => UpdatedDate.ToLocalTime().ToString("MMM dd, yyyy HH:mm");

        [JsonIgnore]
        public string DisplayPageCount => PageCount == 1 ? "1 page" : $"{PageCount} pages";

        [JsonIgnore]
        public string DisplaySize
        {
            get
            {
                // The thresholds are binary: 1536 bytes gives 1536 / 1024 = 1.5 KB, 2,621,440
                // bytes gives 2.5 MB, and the 0.# format drops a zero decimal, so 2048 bytes shows
                // as 2 KB.
                if (FileSize < 1024)
                    return $"{FileSize} B";
                if (FileSize < 1024 * 1024)
                    return $"{FileSize / 1024.0:0.#} KB";
                return $"{FileSize / (1024.0 * 1024.0):0.#} MB";
            }
        }
    }
}
