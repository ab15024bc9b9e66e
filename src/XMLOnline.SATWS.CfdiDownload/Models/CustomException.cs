/*
 * Carries an error code with its message and optional ExtraInfo. ExceptionManager logs ExtraInfo
 * when it is non-blank and reports "Code - Message". The code-only constructor takes its message
 * from ErrorDictionary.
 */
using System;

namespace XMLOnline.SATWS.CfdiDownload.Models
{
    class CustomException : Exception
    {
        public string Code { get; set; }
        public string ExtraInfo { get; set; }
        public CustomException(string code, string message) : base(message)
        {
            this.Code = code;
        }
        public CustomException(string code, string message, string extraInfo) : base(message)
        {
            this.Code = code;
            this.ExtraInfo = extraInfo;
        }
        public CustomException(string code) : base(ErrorDictionary.GetMessageFromCode(code))
        {
            this.Code = code;
        }
    }
}
