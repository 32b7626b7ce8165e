// Stand-in for the ERP framework, which is not part of this repository; written from its callers here.
using SoldeVex.PriveBex.Data.Core;

namespace SoldeVex.PriveBex.Core.Application.Message
{
    /// <summary>A message shown to the user: its code, its text and its kind.</summary>
    public class SolreraMessage
    {
        public string id { get; set; }
        public string text { get; set; }
        public MessageType type { get; set; }
    }

    /// <summary>The outcome of a job: success, its message and any data it hands back.</summary>
    public class SolreraResult
    {
        public bool success { get; set; }
        public SolreraMessage message { get; set; }
        public object data { get; set; }
    }
}
