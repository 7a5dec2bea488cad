namespace ZzalCollectShuttle.Classes
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Net;
    using System.Security.Principal;
    using System.Text;

    using System.Threading;

    internal class GAUtil
    {
        private string _tid;    /* Track ID */

        private string _av;     /* Application version */

        private string _uid;    /* UID = SID (actually) */

        /// <summary>
        /// When true, a new thread only starts the asynchronous request and ends at once; the
        /// callbacks that follow run outside that thread either way.
        /// </summary>
        public bool UseThread = true;

        /// <summary>
        /// When true, every hit is built and logged but silently dropped.
        /// </summary>
        private bool _debug_no_send = false;


        /* Log ON/OFF */
        private bool _debug_log = true;

        /* Construct */
        public GAUtil(string tid, string av)
        {
            this._tid = tid;
            this._av = av;
            WindowsIdentity wi = WindowsIdentity.GetCurrent();
            // The SID string is fixed per Windows account, so every hit from one user carries the
            // same uid.
            try
            {
                this._uid = wi.User.ToString();
            }
            catch (NotImplementedException)
            {
                // Mono has no SID for the account, so its name stands in.
                this._uid = wi.Name;
            }
            if (this._debug_log)
            {
                Debug.WriteLine("[GAUtil] Constructor");
            }
        }

        public enum ScreenType
        {
            HOME = 0,
            ABOUT,
            HELP,
            LOG,
            CONFIG
        }

        public enum EventType
        {
            START = 0,
            STOP,
            WORKING,
            JOB_COMPLETE,
            VALIDATE_FAIL,
            SYSTEM_OFF
        }

        public enum HitType
        {
            SCREENVIEW = 0,
            EVENT,
            EXCEPTION
        }

        /* Worker */
        static void Worker(object data)
        {
            ReqParams rp = (ReqParams)data;
            HttpWebRequest request = rp.request;

            /* Start async request */
            request.BeginGetRequestStream(
                new AsyncCallback(GetRequestStreamCallback),
                rp);
        }


        /// <summary>
        /// Returns before anything is sent, and the caller never learns whether the post succeeded.
        /// </summary>
        private void POST(String contents)
        {
            if (_debug_no_send)
            {
                return;
            }

            byte[] content = Encoding.UTF8.GetBytes(contents);

            Uri target = new Uri("http://www.google-analytics.com/collect");

            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(target);
            request.Method = "POST";
            request.UserAgent = "ZCS/1.0";
            request.ContentType = "application/x-www-form-urlencoded";
            // ContentLength is the UTF-8 byte count, not the character count, so non-ASCII text,
            // such as an account name in the uid, yields a larger value than contents.Length.
            request.ContentLength = content.Length;

            ReqParams rp = new ReqParams();
            rp.request = request;
            rp.contents = contents;

            if (UseThread)
            {
                Thread t = new Thread(Worker);
                t.Start(rp);
            }
            else
            {
                /* Start async request */
                request.BeginGetRequestStream(
                    new AsyncCallback(GetRequestStreamCallback),
                    rp);
            }
        }

        private static void GetRequestStreamCallback(IAsyncResult asynchronousResult)
        {
            ReqParams rp = (ReqParams)asynchronousResult.AsyncState;
            HttpWebRequest request = rp.request;
            string contents = rp.contents;

            // A collector that can't be reached costs this hit and nothing else.
            try
            {
                using (var stream = request.EndGetRequestStream(asynchronousResult))
                {
                    // The body is encoded again from the same string with the same UTF-8 encoding
                    // used for ContentLength, so the bytes written match the declared length; a
                    // different encoding here would write a body whose size differs from the header.
                    byte[] content = Encoding.UTF8.GetBytes(contents);
                    stream.Write(content, 0, content.Length);
                }

                // The request itself is passed as state because the response callback needs
                // nothing else.
                request.BeginGetResponse(
                    new AsyncCallback(GetResponseCallback),
                    request);
            }
            catch (WebException)
            {
            }
        }


        private static void GetResponseCallback(IAsyncResult asynchronousResult)
        {
            HttpWebRequest request = (HttpWebRequest)asynchronousResult.AsyncState;
            // An error status or a lost connection costs this hit and nothing else.
            try
            {
                HttpWebResponse response = (HttpWebResponse)request.EndGetResponse(asynchronousResult);
                var stream = response.GetResponseStream();

                var sr = new StreamReader(stream);
                sr.ReadToEnd();
                stream.Close();
                sr.Close();
                response.Close();
            }
            catch (WebException)
            {
            }
        }


        /*
         * NewPOSTData
         */
        private StringBuilder NewPOSTData(HitType ht)
        {
            StringBuilder sb = new StringBuilder();
            /* set Protocol version (PLEASE DO NOT CHANGE) */
            sb.Append("v=1");
            /* set Track ID */
            sb.Append("&tid=" + this._tid);
            /* set Google Client ID (DUMMY) */
            sb.Append("&cid=555");
            /* set Hit type */
            sb.Append("&t=" + ht.ToString().ToLower());
            /* set User Application (PLEASE DO NOT CHANGE) */
            sb.Append("&ua=ZCS");
            /* set Application Name (PLEASE DO NOT CHANGE) */
            sb.Append("&an=ZCS");
            /* set Application Version */
            sb.Append("&av=" + this._av);
            /* set User ID */
            sb.Append("&uid=" + this._uid);
            return sb;
        }

        /*
         * SendScreenName: Send screen name data to Google Analytics
         */
        public void SendScreenName(ScreenType st)
        {
            StringBuilder sb = this.NewPOSTData(HitType.SCREENVIEW);
            /* set Screen Name */
            sb.Append("&cd=" + st.ToString());

            if (this._debug_log)
            {
                Debug.WriteLine("[GAUtil] SendScreenName: {0}", sb.ToString());
            }
            this.POST(sb.ToString());
            if (this._debug_log)
            {
                Debug.WriteLine("[GAUtil] return(1) SendScreenName");
            }
        }

        /*
         * SendEvent: Send event data to Google Analytics
         */
        public void SendEvent(
            EventType et,
            string eventAction = "DONE",
            string eventLabel = "")
        {
            // Labels are cut to their first 200 characters; the default empty label still sends an
            // empty "el" field. Action and label are escaped for the form body.
            if (eventLabel.Length > 200)
            {
                eventLabel = eventLabel.Substring(0, 200);
            }

            StringBuilder sb = this.NewPOSTData(HitType.EVENT);
            /* Event Category */
            sb.Append("&ec=" + et.ToString());
            /* Event Action */
            sb.Append("&ea=" + Uri.EscapeDataString(eventAction));
            /* Event Label */
            sb.Append("&el=" + Uri.EscapeDataString(eventLabel));

            this.POST(sb.ToString());
            if (this._debug_log)
            {
                Debug.WriteLine("[GAUtil] return(1) SendEvent");
            }
        }

        /*
         * SendException: Send exception data to Google Analytics
         */
        public void SendException(string desc, bool isFatal = false)
        {
            StringBuilder sb = this.NewPOSTData(HitType.EXCEPTION);
            /* Exception Description */
            sb.Append("&exd=" + Uri.EscapeDataString(desc));
            // The flag is sent as "1" when fatal and "0" otherwise.
            sb.Append("&exf=" + (isFatal ? "1":"0"));

            this.POST(sb.ToString());

            if (this._debug_log)
            {
                Debug.WriteLine("[GAUtil] return(1) SendException");
            }
        }

        /* 
         * ReqParams: HttpWebRequest と contents を保持
         */
        private struct ReqParams
        {
            public HttpWebRequest request;
            public string contents;
        }
    }
}
