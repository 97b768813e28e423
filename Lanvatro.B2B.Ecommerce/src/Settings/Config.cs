/*
 * Exposes application settings as static read-only properties that read the configuration on every
 * access. The connection string comes from connectionStrings and everything else from appSettings.
 * Nothing is cached here, and a missing appSettings key yields null for the string properties.
 */
using System;
using System.Collections.Generic;
using System.Configuration;

namespace Lanvatro.B2B.Ecommerce.Settings
{
    public class Config
    {
        public static string ConnectionString
        {
            get
            {
                // A missing B2BConnectionString entry makes the indexer return null, so this line
                // throws NullReferenceException.
                return ConfigurationManager.ConnectionStrings["B2BConnectionString"].ConnectionString;
            }
        }

        public static string B2BCommunicationType
        {
            get
            {
                return ConfigurationManager.AppSettings["B2BCommunicationType"];
            }
        }

        public static string DefaultLanguage
        {
            get
            {
                return ConfigurationManager.AppSettings["DefaultLanguage"];
            }
        }

        /// <summary>
        /// The Triple DES key of Cryptor, 24 bytes in base64.
        /// </summary>
        public static string CryptorKey
        {
            get
            {
                return ConfigurationManager.AppSettings["CryptorKey"];
            }
        }

        /// <summary>
        /// Mail.Send uses this as the sender when no From is set.
        /// </summary>
        public static string MailFrom
        {
            get
            {
                return ConfigurationManager.AppSettings["MailFrom"];
            }
        }

        /// <summary>
        /// Mail.Send uses this as the only recipient when To is null or empty.
        /// </summary>
        public static string MailTo
        {
            get
            {
                return ConfigurationManager.AppSettings["MailTo"];
            }
        }

        /// <summary>
        /// Mail.Send sets this as the SMTP host.
        /// </summary>
        public static string SmtpServer
        {
            get
            {
                return ConfigurationManager.AppSettings["SmtpServer"];
            }
        }

        /// <summary>
        /// Parses a pipe-separated list of integers into pairs of 1-based position and value, so
        /// "12|7|30" gives (1,12), (2,7) and (3,30). A missing key throws NullReferenceException on
        /// Split. An empty segment, such as one from a trailing pipe, or a non-number throws
        /// FormatException.
        /// </summary>
        public static List<Tuple<int, int>> ProductGroupSequence
        {
            get
            {
                List<Tuple<int, int>> sequence = new List<Tuple<int, int>>();
                int i = 1;

                foreach (string item in ConfigurationManager.AppSettings["ProductGroupSequence"].Split(new char[] { '|' }))
                {
                    sequence.Add(new Tuple<int, int>(i, int.Parse(item)));
                    i++;
                }

                return sequence;
            }
        }

        /// <summary>
        /// Same parsing and failure cases as ProductGroupSequence, read from the
        /// ProductGroupSequence2 key.
        /// </summary>
        public static List<Tuple<int, int>> ProductGroupSequence2
        {
            get
            {
                List<Tuple<int, int>> sequence = new List<Tuple<int, int>>();
                int i = 1;

                foreach (string item in ConfigurationManager.AppSettings["ProductGroupSequence2"].Split(new char[] { '|' }))
                {
                    sequence.Add(new Tuple<int, int>(i, int.Parse(item)));
                    i++;
                }

                return sequence;
            }
        }

        /// <summary>
        /// Same parsing and failure cases as ProductGroupSequence, read from the BrandSequence key.
        /// </summary>
        public static List<Tuple<int, int>> BrandSequence
        {
            get
            {
                List<Tuple<int, int>> sequence = new List<Tuple<int, int>>();
                int i = 1;

                foreach (string item in ConfigurationManager.AppSettings["BrandSequence"].Split(new char[] { '|' }))
                {
                    sequence.Add(new Tuple<int, int>(i, int.Parse(item)));
                    i++;
                }

                return sequence;
            }
        }

        /// <summary>
        /// Same parsing and failure cases as ProductGroupSequence, read from the BrandSequence2
        /// key.
        /// </summary>
        public static List<Tuple<int, int>> BrandSequence2
        {
            get
            {
                List<Tuple<int, int>> sequence = new List<Tuple<int, int>>();
                int i = 1;

                foreach (string item in ConfigurationManager.AppSettings["BrandSequence2"].Split(new char[] { '|' }))
                {
                    sequence.Add(new Tuple<int, int>(i, int.Parse(item)));
                    i++;
                }

                return sequence;
            }
        }

        public static string HostName
        {
            get
            {
                return ConfigurationManager.AppSettings["HostName"];
            }
        }

        public static string DForceHostname
        {
            get
            {
                return ConfigurationManager.AppSettings["DForceHostname"];
            }
        }

        public static string OrderFilePath
        {
            get
            {
                return ConfigurationManager.AppSettings["OrderFilePath"];
            }
        }
    }
}
