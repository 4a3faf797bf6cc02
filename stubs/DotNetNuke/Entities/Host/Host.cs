// Stand-in for DNN's host settings: the SMTP settings are settings of the stand-in site.
using DotNetNuke.Hosting;

namespace DotNetNuke.Entities.Host
{
    public class Host
    {
        public static string HostEmail => Site.Setting("HostEmail", "host@localhost");

        public static string SMTPServer => Site.Setting("SMTPServer", "127.0.0.1:2525");

        public static string SMTPUsername => Site.Setting("SMTPUsername", "");

        public static string SMTPPassword => Site.Setting("SMTPPassword", "");

        public static bool EnableSMTPSSL => Site.Setting("EnableSMTPSSL", "false") == "true";
    }
}
