/*
 * Carries error details as flat string properties, with Data typed as object; nothing here fills
 * them, so whichever code builds or deserializes an ErrorResponse decides which ones are set.
 */
using System;

namespace obsaVel.Models
{
    public class ErrorResponse
    {
        public string ErrorMsg { get; set; }
        public string Type { get; set; }
        public string StackTrace { get; set; }
        public string ErrorCode { get; set; }
        public string Message { get; set; }
        public object Data { get; set; }
        public string InnerException { get; set; }
        public string TargetSite { get; set; }
        public string HelpLink { get; set; }
        public string Source { get; set; }
        public string i18n { get; set; }
    }
}
