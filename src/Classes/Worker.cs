/*
 * Downloads media files found on web pages into folders on disk and reports progress as text
 * through the Noted event and to a GAUtil object. DoDataBind must run first. It loads retry count,
 * interval, user agent, cookie and folder tags from settings.ini beside the executable, and copies
 * values from named form controls into private fields. DoWork then either walks a range of post
 * numbers or fetches list pages and pulls post links out of them with a regex, passing each post
 * URL to SaveContents, which finds the file URL in the post, picks a folder and streams the file
 * to disk. Several Worker instances can split one job by ThreadNumber and ThreadIndex, and
 * RequestStop ends a run at the next check.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Net;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using INI;
using System.Diagnostics;

namespace ZzalCollectShuttle.Classes
{
    /// <summary>
    /// Holds one job's settings as copied strings and flags; DoWork and SaveContents read only
    /// these copies, not the controls.
    /// </summary>
    class Worker
    {
        /// <summary>
        /// Sent as the User-Agent on every request; a non-empty UserAgent in settings.ini replaces
        /// it.
        /// </summary>
        private string _userAgent = "ZCS/1.0";
        /// <summary>
        /// Sent as the Cookie header on list page and post page requests but not on the file
        /// download request; a non-empty Cookie in settings.ini replaces it.
        /// </summary>
        private string _cookie = "mode=view; auto_page=1; blacklisted_tags=; locale=en; _sankakucomplex_session=YOUR_SESSION_COOKIE; __utma=YOUR_UTMA; __utmb=YOUR_UTMB; __utmc=YOUR_UTMC; __utmz=YOUR_UTMZ";
        /// <summary>
        /// Chunk size in bytes for copying the download stream to disk.
        /// </summary>
        private const int BUFFER = 1024;
        /// <summary>
        /// Comma-separated tags; each one found in a post's title adds a subfolder named after that
        /// tag, and empty entries are skipped.
        /// </summary>
        private string _separateSaveTags = "touhou,love live! school idol project";

        /// <summary>
        /// List page URL template; DoWork replaces [page], [pid], [tags] and [sub_page] in it, and
        /// a "pid=" anywhere in it switches to steps of 20.
        /// </summary>
        private string _textBoxPostPageText = "";
        private string _textBoxTagsText = "";
        private string _textBoxExcludeTagsText = "";
        /// <summary>
        /// Page range as "Start-End", required in page mode.
        /// </summary>
        private string _textBoxLimitText = "";
        /// <summary>
        /// Optional "Start-End" range of sub pages fetched for each page.
        /// </summary>
        private string _textBoxSubLimitText = "";
        /// <summary>
        /// Regex whose group 1 in each match on a list page is a post link.
        /// </summary>
        private string _textBoxPostLinkRegexText = "";
        /// <summary>
        /// Prefix joined to a post number or post link to form the post URL; its scheme and host
        /// also complete root-relative URLs in TrimUrI.
        /// </summary>
        private string _textBoxSourceUrlText = "";
        private string _textBoxSeqStartNumberText = "";
        private string _textBoxSeqEndNumberText = "";
        /// <summary>
        /// Main pattern for the file URL on a post page; the two fields below are optional
        /// alternates.
        /// </summary>
        private string _textBoxContentsRegexText = "";
        private string _textBoxContentsRegex0Text = "";
        private string _textBoxContentsRegex1Text = "";
        private string _textBoxSavePathText = "";

        private int _thread_index = 0;
        /// <summary>
        /// 0 means this instance takes every post or page.
        /// </summary>
        private int _thread_number = 0;
        /// <summary>
        /// Page or pid counter in page mode; reset to 0 when DoWork ends.
        /// </summary>
        private int _currentPage = 0;

        /// <summary>
        /// When true, a file of the same name is downloaded again and overwritten; when false it is
        /// skipped and counted as saved.
        /// </summary>
        private bool _dupliRewrite = false;
        /// <summary>
        /// Extra tries after a failed SaveContents; DoDataBind turns 0 into 3.
        /// </summary>
        private int _maximumTryAgain = 0;
        /// <summary>
        /// Minimum milliseconds spent per post, and also the pause after each list page and after a
        /// web error on one.
        /// </summary>
        private int _downloadInterval = 0;
        
        /// <summary>
        /// Used unconditionally by DoWork, SaveContents and the error path of DoDataBind, so it
        /// must be set before either public method runs.
        /// </summary>
        private GAUtil _ga;
        public GAUtil GAUtil
        {
            set { this._ga = value; }
            get { return this._ga; }
        }

        /// <summary>
        /// Picks this instance's share of the work: with ThreadNumber 3 and ThreadIndex 1, number
        /// mode handles posts 1, 4, 7 and so on.
        /// </summary>
        public int ThreadIndex
        {
            set { this._thread_index = value; }
            get { return this._thread_index; }
        }
        public int ThreadNumber
        {
            set { this._thread_number = value; }
            get { return this._thread_number; }
        }

        /// <summary>
        /// Volatile so a RequestStop from another thread is seen by the loops; it is checked only
        /// between posts, pages and retries, not during a sleep or a download.
        /// </summary>
        private volatile bool _shouldStop;

        public event NotedEventHandler Noted;
        /// <summary>
        /// Handlers run synchronously on the thread running DoWork and hold it until they return.
        /// </summary>
        protected virtual void OnNoted(NotedArgs e)
        {
            if (this.Noted != null)
                Noted(this, e);
        }

        public void RequestStop()
        {
            this._shouldStop = true;
        }

        /// <summary>
        /// Defaults until DoDataBind finds the matching controls; with no checkBoxSeq control
        /// found, number mode runs.
        /// </summary>
        private bool _checkBoxTagsChecked = false;
        private bool _checkBoxExcludeTagsChecked = false;
        private bool _checkBoxSeqChecked = true;

        /// <summary>
        /// Runs one job to its end or to a stop request, in number mode or page mode as
        /// _checkBoxSeqChecked chooses, then notes Done. It returns early, without the Done note,
        /// when a number field is empty or a range lacks a '-'.
        /// </summary>
        public void DoWork()
        {
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            string noteStr;

            // Number Mode
            if (_checkBoxSeqChecked)
            {
                string threadNumStr = "[" + _thread_index + "]";
                noteStr = threadNumStr + " Start 글번호 기반";
                OnNoted(new NotedArgs(noteStr));

                _ga.SendEvent(GAUtil.EventType.WORKING, "START", noteStr);

                // An empty start or end ends the job at once; a non-numeric one makes
                // Convert.ToInt32 throw out of DoWork.
                if (_textBoxSeqStartNumberText.Length == 0 || _textBoxSeqEndNumberText.Length == 0)
                    return;

                int startPostSeq = Convert.ToInt32(_textBoxSeqStartNumberText);
                int endPostSeq = Convert.ToInt32(_textBoxSeqEndNumberText);

                // Both ends are inclusive: a range of 10 to 12 tries posts 10, 11 and 12.
                for (int i = startPostSeq; i <= endPostSeq; i++)
                {
                    if (this._shouldStop)
                        break;

                    // Times one post, retries included, for the interval wait below.
                    Stopwatch innerStopwatch = new Stopwatch();
                    innerStopwatch.Start();

                    // Post i belongs to this instance when i mod ThreadNumber equals ThreadIndex;
                    // posts of other instances cost neither a request nor a wait.
                    if (_thread_number == 0 || (i % _thread_number == _thread_index))
                    {
                        if (!SaveContents(_textBoxSourceUrlText + i))
                        {
                            // Up to _maximumTryAgain more tries with no pause here; SaveContents
                            // itself waits 5 seconds after an exception.
                            for (int tryAgain = 0; tryAgain < this._maximumTryAgain; tryAgain++)
                            {
                                if (this._shouldStop)
                                    break;

                                noteStr = "[" + _thread_index + "] Retry...; post=" + i + "; retry=" + tryAgain;
                                OnNoted(new NotedArgs(noteStr));

                                this._ga.SendException("Retry", false);

                                if (SaveContents(_textBoxSourceUrlText + i))
                                    break;
                            }
                        }

                        // Pads the post to _downloadInterval: with 2000 and a post that took 700
                        // ms, it sleeps 1300 ms; a slower post gets no wait.
                        if (innerStopwatch.Elapsed.TotalMilliseconds < _downloadInterval)
                        {
                            int waitTime = _downloadInterval - (int)innerStopwatch.Elapsed.TotalMilliseconds;

                            Thread.Sleep(waitTime);
                        }
                    }
                }
            }
            else
            {
                string threadNumStr = "[" + _thread_index + "]";
                noteStr = threadNumStr + " Start 페이지 기반";
                OnNoted(new NotedArgs(noteStr));

                _ga.SendEvent(GAUtil.EventType.WORKING, "START", noteStr);

                int endPage = 0;

                // Only the first two '-' parts are read, so "3-7" fetches pages 3 to 7 inclusive;
                // input without '-' shows a message box and ends the job.
                if (_textBoxLimitText.Contains('-'))
                {
                    string[] limitArray = _textBoxLimitText.Split(new char[] { '-' });
                    _currentPage = Convert.ToInt32(limitArray[0]);
                    endPage = Convert.ToInt32(limitArray[1]);

                    // A start of 0 becomes 1, so in the pid scheme "0-100" yields counters 1, 21,
                    // 41, 61 and 81.
                    _currentPage = (_currentPage == 0) ? 1 : _currentPage;
                }
                else
                {
                    MessageBox.Show("Page/Pid Limit 형식이 올바르지 않습니다. (Start-End, Specific)", "짤 수집 셔틀!");

                    return;
                }

                bool isSubPageRunning = false;

                int subCurrentPage = 0;
                int subCurrentPageOriginal = 0;
                int subEndPage = 0;

                // With a sub range such as "0-2", each page is fetched with sub pages 0, 1 and 2
                // before the counter moves on.
                if (_textBoxSubLimitText.Length > 0)
                {
                    if (_textBoxSubLimitText.Contains('-'))
                    {
                        string[] sublimitArray = _textBoxSubLimitText.Split(new char[] { '-' });
                        subCurrentPage = Convert.ToInt32(sublimitArray[0]);
                        subCurrentPageOriginal = subCurrentPage;
                        subEndPage = Convert.ToInt32(sublimitArray[1]);
                    }
                    else
                    {
                        MessageBox.Show("Sub Page Limit 형식이 올바르지 않습니다. (Start-End, Specific)", "짤 수집 셔틀!");

                        return;
                    }

                    isSubPageRunning = true;
                }

                bool isPidSchemeRunning = false;
                if (_textBoxPostPageText.Contains("pid="))
                    isPidSchemeRunning = true;
                // In the pid scheme the counter moves by 20 per list page, so it is an item offset
                // rather than a page number.
                int step = (isPidSchemeRunning == true) ? 20 : 1;

                // The end is inclusive; the counter moves only after a list page was read without
                // a WebException.
                while (_currentPage <= endPage)
                {
                    if (this._shouldStop)
                        break;

                    // Same remainder split as in number mode, but applied to the page counter, or
                    // to the pid counter's steps of 20. Numbers that belong to other instances
                    // are skipped with no request and no wait.
                    if (_thread_number != 0 && (_currentPage / step) % _thread_number != _thread_index)
                    {
                        _currentPage += step;
                    }
                    else
                    {

                        if (isPidSchemeRunning == true)
                            noteStr = "[" + _thread_index + "] Pid = " + _currentPage + " (" + stopwatch.Elapsed.Minutes + "min)";
                        else
                            noteStr = "[" + _thread_index + "] Page = " + _currentPage + " (" + stopwatch.Elapsed.Minutes + "min)";

                        if (isSubPageRunning == true)
                            noteStr += " Sub Page = " + subCurrentPage;

                        OnNoted(new NotedArgs(noteStr));
                        this._ga.SendEvent(GAUtil.EventType.WORKING, "PAGE", noteStr);

                        // UrlPost는 file:/// 의 로컬 방식을 지원하지 않는다.
                        String UrlPost = _textBoxPostPageText;

                        // Both placeholders take the same counter, so a template may use either
                        // one.
                        UrlPost = UrlPost.Replace("[page]", _currentPage.ToString());
                        UrlPost = UrlPost.Replace("[pid]", _currentPage.ToString());

                        // With tags unchecked the [tags] slot is left empty.
                        if (_checkBoxTagsChecked)
                            UrlPost = UrlPost.Replace("[tags]", _textBoxTagsText);
                        else
                            UrlPost = UrlPost.Replace("[tags]", "");

                        // Without a sub range "[sub_page]" becomes "0".
                        if (isSubPageRunning == true)
                            UrlPost = UrlPost.Replace("[sub_page]", subCurrentPage.ToString());
                        else
                            UrlPost = UrlPost.Replace("[sub_page]", "0");

                        noteStr = "[" + _thread_index + "] " + UrlPost;
                        OnNoted(new NotedArgs(noteStr));

                        try
                        {
                            // 출처 세션 가져오기
                            var requestPostPage = (HttpWebRequest)WebRequest.Create(UrlPost);

                            requestPostPage.UserAgent = this._userAgent;
                            requestPostPage.Headers.Add("Cache-Control", "max-age=0");
                            requestPostPage.Headers.Add("Cookie", this._cookie);

                            // A failed request surfaces as WebException, caught below.
                            var responsePostPage = (HttpWebResponse)requestPostPage.GetResponse();

                            var sreamReaderPostPage = new StreamReader(responsePostPage.GetResponseStream());
                            // The pattern is rebuilt for each list page; matching is
                            // case-insensitive and multiline.
                            Regex regexPostPageLink = new Regex(_textBoxPostLinkRegexText, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled);
                            MatchCollection matchesPostPage = regexPostPageLink.Matches(sreamReaderPostPage.ReadToEnd());
                            sreamReaderPostPage.Close();

                            if (matchesPostPage.Count > 0)
                            {
                                foreach (Match matchPostPage in matchesPostPage)
                                {
                                    if (this._shouldStop)
                                        break;

                                    Stopwatch innerStopwatch = new Stopwatch();
                                    innerStopwatch.Start();

                                    // Group 1 is appended to _textBoxSourceUrlText to form the
                                    // post URL.
                                    string postUrl = matchPostPage.Groups[1].Value;

                                    // Same retry scheme as number mode, but with a one-second
                                    // pause before each try.
                                    if (SaveContents(_textBoxSourceUrlText + postUrl) == false)
                                    {
                                        for (int tryAgain = 0; tryAgain < this._maximumTryAgain; tryAgain++)
                                        {
                                            if (this._shouldStop)
                                                break;

                                            noteStr = "[" + _thread_index + "] Retry...; post=" + postUrl + "; retry=" + tryAgain;
                                            OnNoted(new NotedArgs(noteStr));

                                            this._ga.SendException("Retry", false);

                                            Thread.Sleep(1000);

                                            if (SaveContents(_textBoxSourceUrlText + postUrl))
                                                break;

                                            // The failure note comes only once the last retry has
                                            // failed.
                                            if (tryAgain + 1 == _maximumTryAgain)
                                            {
                                                noteStr = "[" + _thread_index + "] Retry failed; post=" + postUrl + ";";
                                                OnNoted(new NotedArgs(noteStr));

                                                this._ga.SendException("RetryFailed", true);
                                            }
                                        }
                                    }

                                    if (innerStopwatch.Elapsed.TotalMilliseconds < _downloadInterval)
                                    {
                                        int waitTime = _downloadInterval - (int)innerStopwatch.Elapsed.TotalMilliseconds;

                                        Thread.Sleep(waitTime);
                                    }
                                }
                            }
                            else
                            {
                                noteStr = "[" + _thread_index + "] Failed to search post url. Check Post Link(Regex)";
                                OnNoted(new NotedArgs(noteStr));

                                this._ga.SendException("FailedToSearchPostUrl", true);
                            }

                            // Runs after any page read, including one with no links. When the sub
                            // page has reached its end, or there is no sub range so both are 0,
                            // the counter moves by step and the sub page returns to its start;
                            // otherwise only the sub page moves.
                            if (subCurrentPage == subEndPage)
                            {
                                _currentPage += step;

                                subCurrentPage = subCurrentPageOriginal;
                            }
                            else
                                subCurrentPage++;
                        }
                        catch (WebException webex)
                        {
                            // The counters are not moved, so after the wait the same page and sub
                            // page are requested again; the continue also skips the pause below.
                            noteStr = "[" + _thread_index + "]-1 " + webex.Message + " " + webex.Status;
                            OnNoted(new NotedArgs(noteStr));

                            this._ga.SendException(webex.Message, false);

                            Thread.Sleep(_downloadInterval);

                            continue;
                        }

                        // Pause after each list page, on top of the per-post waits.
                        Thread.Sleep(_downloadInterval);
                    }

                }
            }

            // Elapsed.Minutes is only the minutes part of the time, so a run of 75 minutes reads
            // as 15.
            noteStr = "[" + _thread_index + "] Done (" + stopwatch.Elapsed.Minutes + " min.)";
            OnNoted(new NotedArgs(noteStr));

            _currentPage = 0;

            stopwatch.Stop();
        }

        private string TrimUrI(string contensUrl)
        {
            if (contensUrl.IndexOf("http/") > 0)
            {
                contensUrl = contensUrl.Substring(contensUrl.IndexOf("http/"));
                contensUrl = contensUrl.Replace("http/", "http://");
            }

            if (contensUrl[0] == '/')
            {
                // The match stops before the first '/' after the scheme, giving scheme plus host.
                Match regexMatch = Regex.Match(_textBoxSourceUrlText, @"(http|https)://.[^/]*");
                return regexMatch.Groups[0].ToString() + contensUrl;
            }
            else
                return contensUrl;
        }

        /// <summary>
        /// Fetches one post page, finds the file URL in it, picks a folder and downloads the file.
        /// It returns true when the file was saved, already exists and is not to be rewritten, or
        /// no file URL was found; it returns false on any exception, after a 5-second wait, or on a
        /// download under 35000 bytes, and only false makes the callers retry.
        /// </summary>
        private bool SaveContents(String postUrl)
        {
            String noteStr = "";

            try
            {
                // 출처 세션 가져오기
                var requestPost = (HttpWebRequest)WebRequest.Create(postUrl);

                requestPost.UserAgent = this._userAgent;
                requestPost.Headers.Add("Cache-Control", "max-age=0");
                requestPost.Headers.Add("Cookie", this._cookie);

                var responsePost = (HttpWebResponse)requestPost.GetResponse();

                var sreaderParsing = new StreamReader(responsePost.GetResponseStream());
                String resultPost = sreaderParsing.ReadToEnd();
                sreaderParsing.Close();

                // An alternate is joined with '|' only when it contains both '(' and ')', so a
                // field without a group is ignored.
                String regexString = _textBoxContentsRegexText;

                if (_textBoxContentsRegex0Text.Length > 0 &&
                    _textBoxContentsRegex0Text.Contains('(') &&
                    _textBoxContentsRegex0Text.Contains(')'))
                    regexString += @"|" + _textBoxContentsRegex0Text;

                if (_textBoxContentsRegex1Text.Length > 0 &&
                    _textBoxContentsRegex1Text.Contains('(') &&
                    _textBoxContentsRegex1Text.Contains(')'))
                    regexString += @"|" + _textBoxContentsRegex1Text;

                Regex regexContents = new Regex(regexString, RegexOptions.Compiled);
                // Only the first match on the page is used.
                Match matchContents = regexContents.Match(resultPost);

                if (matchContents.Success)
                {
                    // 내용물 찾기
                    String[] matchedContentString = new String[3] { matchContents.Groups[1].Value,
                                                                    matchContents.Groups[2].Value,
                                                                    matchContents.Groups[3].Value };

                    for (int mIndex = 0; mIndex < matchedContentString.Length; mIndex++)
                    {
                        String contentsUrl = matchedContentString[mIndex];

                        if (contentsUrl == null || contentsUrl.Length == 0)
                            continue;

                        if (contentsUrl[0] == '/' && contentsUrl[1] == '/')
                            contentsUrl = "https:" + contentsUrl;

                        noteStr = "[" + _thread_index + "] " + contentsUrl.Replace("%20", " ");
                        OnNoted(new NotedArgs(noteStr));

                        // 저장 경로 검증
                        String savePath = _textBoxSavePathText;

                        // The title text is what folder tags and exclude tags are searched in.
                        Regex regexTitle = new Regex(@"<title>(.[^<]*)", RegexOptions.Compiled);
                        Match matchTitle = regexTitle.Match(resultPost);

                        if (matchTitle.Success)
                        {
                            String title = matchTitle.Groups[1].ToString();

                            String[] separateSaveTags = _separateSaveTags.Split(",".ToCharArray());
                            foreach (String tagOfSaveTags in separateSaveTags)
                            {
                                if (tagOfSaveTags.Length == 0)
                                    continue;

                                // Matching ignores case, and each matching tag nests one more
                                // folder in list order, so a title with both default tags ends in
                                // base\touhou\love live! school idol project.
                                if (title.IndexOf(tagOfSaveTags, StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    String subPath = tagOfSaveTags;

                                    String invalidChars = new string(Path.GetInvalidFileNameChars())
                                        + new string(Path.GetInvalidPathChars());

                                    // Every character invalid in a file name or path is replaced
                                    // with '_'.
                                    Regex sanitizeRegex = new Regex(
                                        string.Format(@"[{0}]", Regex.Escape(invalidChars)));

                                    subPath = sanitizeRegex.Replace(subPath, @"_");

                                    savePath += @"\" + subPath;
                                }
                            }
                        }

                        // 저장 경로 제외 Tags 검증
                        if (_checkBoxExcludeTagsChecked && _textBoxExcludeTagsText.Length > 0)
                        {
                            // Excluded posts are still downloaded, into an "Excluded" subfolder,
                            // and each matching exclude tag appends one more such level. When no
                            // title was found the title is empty and no tag matches.
                            char[] delimiterChars = { ',' };
                            string[] splitedExcludeTags = _textBoxExcludeTagsText.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);

                            foreach (string splitedExcludeTag in splitedExcludeTags)
                            {
                                String title = matchTitle.Groups[1].ToString();

                                if (title.IndexOf(splitedExcludeTag, StringComparison.OrdinalIgnoreCase) >= 0)
                                {
                                    noteStr = "[" + _thread_index + "] Excluded tags ( " + splitedExcludeTag + " )  " + postUrl;
                                    OnNoted(new NotedArgs(noteStr));

                                    savePath += @"\" + "Excluded";
                                }
                            }
                        }

                        // Yande.re에 한해 Explicit 이미지 검증
                        Regex explicitDetection = new Regex(@"<li>Rating: Explicit", RegexOptions.Compiled);
                        // When the page has this rating line and a JSON-escaped file_url for the
                        // image host in the pattern, the download URL is replaced by a sample URL
                        // built from the captured path part and all digits in postUrl; a postUrl
                        // ending in "/post/show/12345" with no other digits gives a name ending
                        // "12345 sample.jpg".
                        Match explicitInfo = explicitDetection.Match(resultPost);

                        if (explicitInfo.Success)
                        {
                            Regex parsingFileUrl = new Regex(@"file_url"":""https:\\/\\/yande\.re\\/image\\/(.[^\\]*)", RegexOptions.Compiled);
                            Match parsedFileUrl = parsingFileUrl.Match(resultPost);

                            if (parsedFileUrl.Success)
                            {
                                string url = parsedFileUrl.Groups[1].Value;

                                contentsUrl = "https://yande.re/sample/" + url + "/yande.re " + Regex.Replace(postUrl, @"\D", "") + " sample.jpg";
                                _ga.SendEvent(GAUtil.EventType.WORKING, "ExplicitYandere", contentsUrl);
                            }
                            else
                                _ga.SendEvent(GAUtil.EventType.WORKING, "Explicit", contentsUrl);
                        }

                        String[] urlParts = contentsUrl.Split('/');

                        // The file name is the last URL segment with "%20" turned into spaces.
                        // That name is used on disk and in the duplicate check.
                        String fileName = urlParts[urlParts.Length - 1];
                        fileName = Path.GetFileName(fileName.Replace("%20", " "));

                        // A name containing ".gif" or ".swf" anywhere goes into a gif or swf
                        // subfolder.
                        if (fileName.Contains(".gif") == true)
                            savePath += "\\gif";
                        else if (fileName.Contains(".swf"))
                            savePath += "\\swf";

                        // CreateDirectory also creates every missing parent, such as the tag and
                        // Excluded levels.
                        if (Directory.Exists(savePath) == false)
                            Directory.CreateDirectory(savePath);

                        if (System.IO.File.Exists(savePath + "\\" + fileName))
                        {
                            noteStr = "[" + _thread_index + "] 중복 파일 발견 " + savePath + "\\" + fileName;
                            OnNoted(new NotedArgs(noteStr));

                            // Returning here counts the post as saved and leaves any later groups
                            // of this post unprocessed.
                            if (_dupliRewrite == false)
                                return true;
                        }

                        // The download sends no cookie; the post page URL is sent as Referer.
                        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(TrimUrI(contentsUrl));
                        request.UserAgent = this._userAgent;
                        request.Headers.Add("Cache-Control", "max-age=0");
                        request.Referer = TrimUrI(postUrl);

                        HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                        // Stream API를 사용해 파일을 내리고 binary 조각을 저장합니다. 
                        using (Stream stream = response.GetResponseStream())
                        {
                            byte[] buffer = new byte[BUFFER];
                            int read = stream.Read(buffer, 0, BUFFER);

                            // FileMode.Create overwrites an existing file, which is how rewrite
                            // mode replaces duplicates.
                            using (FileStream fs = new FileStream(savePath + @"\" + fileName, FileMode.Create, FileAccess.Write))
                            {
                                while (read > 0)
                                {
                                    fs.Write(buffer, 0, read);
                                    read = stream.Read(buffer, 0, BUFFER);
                                }

                                // Length is read while the stream is still open, before Close.
                                long filesize = fs.Length;
                                fs.Close();

                                // A file under 35000 bytes is treated as a failed download: it is
                                // not kept, so the duplicate check does not take it for a saved
                                // file, and the caller is asked to retry.
                                if(filesize < 35000)
                                {
                                    File.Delete(savePath + @"\" + fileName);
                                    noteStr = "[" + _thread_index + "] Download Failed; " + fileName;
                                    OnNoted(new NotedArgs(noteStr));

                                    this._ga.SendException("DownloadFailed", false);                                    

                                    return false;
                                }
                                else
                                    this._ga.SendEvent(GAUtil.EventType.WORKING, "SavedFile", fileName);
                            }
                        }
                    }
                }
                else
                {
                    // A post with no file URL is noted but returns true, so the callers do not
                    // retry it.
                    noteStr = "[" + _thread_index + "] Contents 찾기 실패 " + postUrl;
                    OnNoted(new NotedArgs(noteStr));

                    this._ga.SendException("FailedToSearchContents", true);
                }
            }
            catch (Exception ex)
            {
                // Any failure, from a bad regex to a network or disk error, is noted and waited
                // out for 5 seconds before false goes back to the retry loop.
                noteStr = "[" + _thread_index + "]-2 " + ex.Message + "; " + postUrl;
                OnNoted(new NotedArgs(noteStr));

                this._ga.SendException(ex.Message, false);

                noteStr = "[" + _thread_index + "]-2 Wait 5 Second...";
                OnNoted(new NotedArgs(noteStr));

                Thread.Sleep(5000);
                return false;
            }

            // Reached after every group was handled or skipped.
            return true;
        }

        /// <summary>
        /// Loads settings.ini, then copies the form's values into the fields by matching control
        /// names, searching nested controls too. It calls itself for each container, so
        /// settings.ini is read again at each level, and controls with other names are ignored.
        /// </summary>
        public void DoDataBind(Control.ControlCollection controls)
        {
            try
            {
                FileInfo f1 = new FileInfo(Application.ExecutablePath);
                string dir = f1.Directory.FullName;
                string preferencefile = dir + @"\" + @"settings.ini";

                if (File.Exists(preferencefile))
                {
                    IniUtil preference = new IniUtil(preferencefile);

                    int.TryParse(preference.GetIniValue("ZzalCollectShuttle", "MaximumTryAgain"), out this._maximumTryAgain);
                    // A value of 0, missing or not a number, becomes 3 tries; such an interval is
                    // 0. UserAgent, Cookie and SeparateSaveTags replace their defaults only when
                    // they are not empty.
                    this._maximumTryAgain = (this._maximumTryAgain == 0) ? 3 : this._maximumTryAgain;

                    int.TryParse(preference.GetIniValue("ZzalCollectShuttle", "DownloadInterval"), out this._downloadInterval);

                    if (preference.GetIniValue("ZzalCollectShuttle", "UserAgent").Length > 0)
                        this._userAgent = preference.GetIniValue("ZzalCollectShuttle", "UserAgent");

                    if (preference.GetIniValue("ZzalCollectShuttle", "Cookie").Length > 0)
                        this._cookie = preference.GetIniValue("ZzalCollectShuttle", "Cookie");

                    if (preference.GetIniValue("ZzalCollectShuttle", "SeparateSaveTags").Length > 0)
                        this._separateSaveTags = preference.GetIniValue("ZzalCollectShuttle", "SeparateSaveTags");
                }
            }
            catch (System.Exception)
            {
                // Values read before the failure are kept and the rest keep their defaults; the
                // form values are still bound below.
                this._ga.SendException("FailedToIniFileOpen", true);
            }

            foreach (Control item in controls)
            {
                // Children are bound before the container's own name is checked.
                if (item.Controls.Count > 0)
                {
                    DoDataBind(item.Controls);
                }

                switch (item.Name)
                {
                    case "textBoxPostPage":
                        this._textBoxPostPageText = item.Text;
                        break;
                    case "checkBoxTags":
                        this._checkBoxTagsChecked = (item as CheckBox).Checked;
                        break;
                    case "textBoxTags":
                        this._textBoxTagsText = item.Text;
                        break;
                    case "checkBoxExcludeTags":
                        this._checkBoxExcludeTagsChecked = (item as CheckBox).Checked;
                        break;
                    case "textBoxExcludeTags":
                        this._textBoxExcludeTagsText = item.Text;
                        break;
                    case "textBoxLimit":
                        this._textBoxLimitText = item.Text;
                        break;
                    case "textBoxSubLimit":
                        this._textBoxSubLimitText = item.Text;
                        break;
                    // Only a checked radio button changes the flag, so with neither checked the
                    // previous value stays.
                    case "radDupliRewrite":
                        if ((item as RadioButton).Checked)
                            this._dupliRewrite = true;
                        break;
                    case "radDupliSkip":
                        if ((item as RadioButton).Checked)
                            this._dupliRewrite = false;
                        break;
                    case "textBoxPostLinkRegex":
                        this._textBoxPostLinkRegexText = item.Text;
                        break;
                    case "checkBoxSeq":
                        this._checkBoxSeqChecked = (item as CheckBox).Checked;
                        break;
                    case "textBoxSourceUrl":
                        this._textBoxSourceUrlText = item.Text;
                        break;
                    case "textBoxSeqStartNumber":
                        this._textBoxSeqStartNumberText = item.Text;
                        break;
                    case "textBoxSeqEndNumber":
                        this._textBoxSeqEndNumberText = item.Text;
                        break;
                    case "textBoxContentsRegex":
                        this._textBoxContentsRegexText = item.Text;
                        break;
                    case "textBoxContentsRegex0":
                        this._textBoxContentsRegex0Text = item.Text;
                        break;
                    case "textBoxContentsRegex1":
                        this._textBoxContentsRegex1Text = item.Text;
                        break;
                    case "textBoxSavePath":
                        this._textBoxSavePathText = item.Text;
                        break;
                }
            }
        }
    }
}
