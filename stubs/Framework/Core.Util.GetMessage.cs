// Stand-in for the ERP framework, which is not part of this repository; written from its callers here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SoldeVex.PriveBex.Core.Application.Message;
using SoldeVex.PriveBex.Data.Core;

namespace SoldeVex.PriveBex.Core.Util
{
    /// <summary>
    /// Messages by code, from the catalogue file messages.txt next to this assembly: one line per
    /// code, "code|type|text", where type is a MessageType name and {0}, {1}… in the text take the
    /// parameters. The catalogue holds one language, so the language id selects nothing here.
    /// Every call returns a new message, which the caller may change.
    /// </summary>
    public static class GetMessage
    {
        private static readonly Lazy<Dictionary<string, string[]>> catalogue = new Lazy<Dictionary<string, string[]>>(Load);

        public static SolreraMessage Get(string code, string langId)
        {
            string[] entry;
            if (!catalogue.Value.TryGetValue(code, out entry))
            {
                throw new KeyNotFoundException("Message " + code + " is not in " + CataloguePath);
            }
            return new SolreraMessage
            {
                id = code,
                type = (MessageType)Enum.Parse(typeof(MessageType), entry[0]),
                text = entry[1]
            };
        }

        public static SolreraMessage GetMessageWithParam(string code, string langId, params object[] args)
        {
            SolreraMessage message = Get(code, langId);
            message.text = string.Format(message.text, args);
            return message;
        }

        private static string CataloguePath
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(GetMessage).Assembly.Location), "messages.txt"); }
        }

        private static Dictionary<string, string[]> Load()
        {
            return File.ReadAllLines(CataloguePath)
                .Where(line => line.Trim().Length > 0 && !line.StartsWith("#"))
                .Select(line => line.Split(new[] { '|' }, 3))
                .ToDictionary(parts => parts[0].Trim(), parts => new[] { parts[1].Trim(), parts[2] });
        }
    }
}
