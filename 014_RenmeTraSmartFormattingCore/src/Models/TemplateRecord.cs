/*
 * Records where a template came from: its URL, a download hash, a local-change flag and the
 * download time. The fields are only stored and returned. None is derived from another or kept
 * consistent with the others here.
 */
using System;

namespace RenmeTra.SmartFormatting.Core.Models
{
    public class TemplateRecord
    {
        private string url;

        private string downloadHash;

        /// <summary>
        /// Defaults to false. Nothing in this class sets it when the other values change, so
        /// callers must update it themselves.
        /// </summary>
        private bool localModified;

        /// <summary>
        /// Until assigned, this holds DateTime.MinValue, and its Kind is kept exactly as assigned,
        /// local or UTC.
        /// </summary>
        private DateTime downloadedAt;

        public string Url
        {
            get
            {
                return url;
            }
            set
            {
                url = value;
            }
        }
        public string DownloadHash
        {
            get
            {
                return downloadHash;
            }
            set
            {
                downloadHash = value;
            }
        }

        public bool LocalModified
        {
            get
            {
                return localModified;
            }
            set
            {
                localModified = value;
            }
        }

        public DateTime DownloadedAt
        {
            get
            {
                return downloadedAt;
            }
            set
            {
                downloadedAt = value;
            }
        }
    }
}
