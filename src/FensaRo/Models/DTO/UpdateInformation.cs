/*
 * Carries an update's version, download link and release notes as plain strings.
 */
using System;

namespace FensaRo.Models.DTO
{
    public class UpdateInformation
    {
        public string Version { get; set; }
        public string DownloadLink { get; set; }
        public string ReleaseNotes { get; set; }
    }
}
