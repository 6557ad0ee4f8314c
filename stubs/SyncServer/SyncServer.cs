// Stand-in for the sync web service that the program talks to (the vendor's server, which can't
// be had here). Written from its caller, SyncClass: it serves mobile_exch.php (config, section and
// account lists, install uploads) and mobile_image.php (image uploads) on 127.0.0.1 only, from the
// data file given at its start. What it receives is kept in the received folder: installs.xml
// holds each install, images/ each image.
// Start: SyncServer.exe <port> <data file> <received folder>
using System;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;

namespace SyncServer
{
    public class SyncServer
    {
        private const string sSectionConfigID = "1081";

        private HttpListener listener = new HttpListener();
        private XmlDocument data = new XmlDocument();
        private string sReceivedFolder;

        public SyncServer(string sDataFile, string sReceived)
        {
            data.Load(sDataFile);
            sReceivedFolder = sReceived;
            Directory.CreateDirectory(Path.Combine(sReceivedFolder, "images"));
        }

        public static void Main(string[] args)
        {
            SyncServer server = new SyncServer(args[1], args[2]);
            server.Start(Int32.Parse(args[0]));
            Console.WriteLine("Sync server on http://127.0.0.1:" + args[0] + "/");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start(int iPort)
        {
            listener.Prefixes.Add("http://127.0.0.1:" + iPort + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string sReply;
                if (context.Request.Url.AbsolutePath.EndsWith("mobile_image.php"))
                {
                    using (StreamReader reader = new StreamReader(context.Request.InputStream))
                    {
                        sReply = Image(HttpUtility.ParseQueryString(reader.ReadToEnd()));
                    }
                }
                else
                {
                    sReply = Exchange(context.Request.QueryString);
                }
                byte[] aReply = Encoding.UTF8.GetBytes(sReply);
                context.Response.ContentType = "text/xml";
                context.Response.ContentLength64 = aReply.Length;
                context.Response.OutputStream.Write(aReply, 0, aReply.Length);
                context.Response.Close();
            }
        }

        // The error code for a missing or wrong site, login or password; null when they are right
        private string CheckLogin(NameValueCollection query)
        {
            XmlElement site = data.DocumentElement["site"];
            if (String.IsNullOrEmpty(query["siteid"]) || String.IsNullOrEmpty(query["login"]) || String.IsNullOrEmpty(query["password"]))
            {
                return "e3";
            }
            if (query["siteid"] != site.GetAttribute("siteid"))
            {
                return "ec";
            }
            if (query["login"] != site.GetAttribute("login") || query["password"] != site.GetAttribute("password"))
            {
                return "e5";
            }
            return null;
        }

        private static string Error(string sCode)
        {
            string sDescr;
            switch (sCode)
            {
                case "e3": sDescr = "SiteID, login, password are required."; break;
                case "e5": sDescr = "Access Denied - invalid login credentials."; break;
                case "e6": sDescr = "Empty Resultset."; break;
                case "e7": sDescr = "Timestamp (ts) argument is required."; break;
                case "e8": sDescr = "Invalid Action value."; break;
                case "e9": sDescr = "No Row to Update Status, UniqueID invalid."; break;
                default: sDescr = "Invalid SiteID."; break;
            }
            return "<sync><errcode descr=\"" + sDescr + "\">" + sCode + "</errcode></sync>";
        }

        private XmlElement FindAccount(string sID)
        {
            foreach (XmlElement account in data.DocumentElement.SelectNodes("account"))
            {
                if (account.InnerText == sID)
                {
                    return account;
                }
            }
            return null;
        }

        private string Exchange(NameValueCollection query)
        {
            string sErrCode = CheckLogin(query);
            string sAction = query["action"];
            if (sErrCode != null)
            {
                return Error(sErrCode);
            }
            if (sAction == "hi")
            {
                return Install(query);
            }
            if (sAction != "cl" && sAction != "sl" && sAction != "al")
            {
                return Error("e8");
            }
            if (String.IsNullOrEmpty(query["ts"]))
            {
                return Error("e7");
            }

            // 00/00/0000 00:00:00 asks for everything
            DateTime dtSince;
            if (!DateTime.TryParseExact(query["ts"], "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dtSince))
            {
                dtSince = DateTime.MinValue;
            }

            StringBuilder reply = new StringBuilder("<sync>");
            foreach (XmlElement row in data.DocumentElement.SelectNodes(sAction == "al" ? "account" : "config"))
            {
                bool bSection = row.GetAttribute("configid") == sSectionConfigID;
                DateTime dtStamp = DateTime.ParseExact(row.GetAttribute("stamp_updated"), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                if (dtStamp > dtSince && (sAction == "al" || bSection == (sAction == "sl")))
                {
                    reply.Append(row.OuterXml);
                }
            }
            if (reply.Length == "<sync>".Length)
            {
                return Error("e6");
            }
            return reply.Append("</sync>").ToString();
        }

        // Keeps the install for the account it names
        private string Install(NameValueCollection query)
        {
            if (FindAccount(query["ID"]) == null)
            {
                return Error("e9");
            }
            string sInstallsFile = Path.Combine(sReceivedFolder, "installs.xml");
            XmlDocument installs = new XmlDocument();
            if (File.Exists(sInstallsFile))
            {
                installs.Load(sInstallsFile);
            }
            else
            {
                installs.AppendChild(installs.CreateElement("installs"));
            }
            XmlElement install = installs.CreateElement("install");
            foreach (string sKey in query.AllKeys)
            {
                if (sKey != null && sKey != "action" && sKey != "siteid" && sKey != "login" && sKey != "password")
                {
                    install.SetAttribute(sKey, query[sKey]);
                }
            }
            installs.DocumentElement.AppendChild(install);
            installs.Save(sInstallsFile);
            return "<sync></sync>";
        }

        // Errors are ! and the code
        private string Image(NameValueCollection form)
        {
            string sErrCode = CheckLogin(form);
            if (sErrCode == null && form["action"] != "imgupload")
            {
                sErrCode = "e8";
            }
            if (sErrCode != null)
            {
                return "!" + sErrCode;
            }
            byte[] aImage = Convert.FromBase64String(form["image"] ?? "");
            string sImagePath = Path.Combine(Path.Combine(sReceivedFolder, "images"), Path.GetFileName(form["imageFN"] ?? ""));
            if (aImage.Length == 0)
            {
                return "!ea";
            }
            if (String.IsNullOrEmpty(form["descr"]))
            {
                return "!ed";
            }
            if (File.Exists(sImagePath))
            {
                return "!ee";
            }
            File.WriteAllBytes(sImagePath, aImage);
            return "OK";
        }
    }
}
