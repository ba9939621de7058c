using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace LorriLia.OpenSource.SpellO
{
	/// <summary>
	/// A log is used to write messages to file for debugging or remote analyses.
	/// The log will be saved to a temporary file and converted to HTML style
	/// output for easy Browser / Excel analysis
	/// </summary>
	public class Log
	{
		#region Private/Protected Fields

		/// <summary>
		/// log file path
		/// </summary>
		private string filePath;
		/// <summary>
		/// text file stream
		/// </summary>
		private StreamWriter sw = null;
		/// <summary>
		/// were there any log errors?
		/// </summary>
		private bool _isErrors = false;
		/// <summary>
		/// dispose flag
		/// </summary>
		private bool _isDisposed = false;
		/// <summary>
		/// delete on exit flag
		/// </summary>
		private bool _deleteOnExit = false;
		/// <summary>
		/// LogLevel defaults to all, meaning all messages are written to the log
		/// </summary>
		private LogLevel logLevel = LogLevel.ALL;
		/// <summary>
		/// Names of markup rules from the comma-separated attributes string. Only "msbuild" changes
		/// the output.
		/// </summary>
		private List<string> _attributeList;
		#endregion

		#region Constructor

		public Log(string folder, int purgeFileDays, string attributes)
		{
			Initialize(folder, purgeFileDays, attributes);
		}

		public Log(string folder, int purgeFileDays)
		{
			Initialize(folder, purgeFileDays, String.Empty);
		}

		protected void Initialize(string folder, int purgeFileDays, string attributes)
		{
			_attributeList = new List<string>();
			// An empty attributes string leaves the list empty, so no markup is applied.
			if (attributes.Length > 0)
			{
				string[] attr = attributes.Split(",".ToCharArray());
				foreach (string a in attr)
					_attributeList.Add(a);
			}

			if (!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			// Access is set after the folder exists, and before any file is deleted or created in
			// it.
			Constants.ProvideFullAccess(folder);

			//purge oldest files
			string[] name = Directory.GetFiles(folder);
			foreach (string n in name)
			{
				// This deletes every file in the folder created more than purgeFileDays before
				// now, including index.html. With 0, everything created before this moment is
				// removed.
				if (File.GetCreationTime(n) < DateTime.Now.AddDays(-1 * purgeFileDays))
				{
					File.Delete(n);
				}

			}

			// The name carries the date and time to the second, for example
			// log.yyyyMMdd.HHmmss.html. Two logs opened in the same second share one file, because
			// AppendText appends.
			filePath = String.Format(@"{0}\log.{1}.{2}.html", folder, DateTime.Now.ToString("yyyyMMdd"),
				DateTime.Now.ToString("HHmmss"));

			sw = File.AppendText(filePath);
			// This writes the header and opens a table that Dispose closes. Rows from Write go in
			// between.
			sw.WriteLine("<html>");
			sw.WriteLine("<head>");
			sw.WriteLine("<style>" +
						"td{font-family: sans-serif, arial;font-size: x-small;vertical-align:top}" +
						     "</style>");
			sw.WriteLine("</head>");
			sw.WriteLine("<body>");
			sw.WriteLine("<b>" + DateTime.Now.ToString("MMM dd, yyyy hh:mm:ss tt") + ": Start Log</b>");
			sw.WriteLine(@"<P><table cellspacing=""1"" border=""1"">");
			sw.Flush();

			// The catalog is rebuilt after the new file exists, so the new file is listed too.
			UpdateCatalog(folder);
		}

		private void UpdateCatalog(string folder)
		{
			//create index.html
			string fileIndex = folder + @"\index.html";
			// CreateText overwrites the index each time.
			StreamWriter swIndex = File.CreateText(fileIndex);

			//populate index
			string[] name = Directory.GetFiles(folder);
			// This walks the file list backwards and writes a link for each file. The first link
			// written, taken from the last array entry, is marked New.
			swIndex.WriteLine("<html>");
			swIndex.WriteLine("<head>");
			swIndex.WriteLine("</head>");
			swIndex.WriteLine("<body>");
			for (int i = name.Length - 1; i >= 0; i--)
			{
				swIndex.WriteLine(String.Format(@"<a href=""{0}"">{0}</a>", Path.GetFileName(name[i])));
				if (i == name.Length - 1) //mark last record
					swIndex.WriteLine(@"&nbsp;<b style=""color:red"">New!</b>");
				swIndex.WriteLine(@"<br/>");
			}
			swIndex.WriteLine("</body>");
			swIndex.WriteLine("</html>");
			swIndex.Close();
		}

		#endregion

		#region Public Methods/Properties

		/// <summary>
		/// closes the file
		/// </summary>
		public void Dispose()
		{
			try
			{
				// The flag is set first, so the finalizer will not call Dispose again.
				this._isDisposed = true;

				// close text file
				sw.Close();
				sw.Dispose();
				sw = null;

				// The file is kept and closed properly unless DeleteOnExit is set and no error was
				// written. In that case it is deleted.
				if (_isErrors || !_deleteOnExit)
				{
					// open and add closing text tags
					sw = File.AppendText(filePath);
					// These tags close the table and body opened in Initialize.
					sw.WriteLine("</table></P>");
					sw.WriteLine("</body>");
					sw.WriteLine("</html>");
					sw.Flush();

					// close text file
					sw.Close();
					sw.Dispose();
				}
				else
				{
					// delete file
					if (_deleteOnExit)
						File.Delete(filePath);
				}

			}
			catch { /* dont fight it!*/ }
		}



		/// <summary>
		/// destructor that calls dispose
		/// </summary>
		~Log()
		{
			// check if disposed
			if (!this._isDisposed)
				Dispose();
		}

		/// <summary>
		/// Delete on Exit i.e. don't wite to Log file?
		/// </summary>
		public bool DeleteOnExit
		{
			get
			{
				return _deleteOnExit;
			}
			set
			{
				_deleteOnExit = value;
			}
		}

		/// <summary>
		/// use this method to flush the log file
		/// </summary>
		public void Flush()
		{
			sw.Flush();
		}

		#endregion

		#region LogState

		/// <summary>
		/// Returns an HTML color for each distinct log state
		/// </summary>
		/// <param name="state">LogState</param>
		/// <returns></returns>
		private string GetRowColor(LogState state)
		{
			// States without a case here, such as Info, Property and Function, get White rows.
			string color = "White";
			switch (state)
			{
				case LogState.Debug:
					color = "LightBlue";
					break;
				case LogState.Event:
					color = "Yellow";
					break;
				case LogState.Warning:
					color = "Lavender";
					break;
				case LogState.Pass:
					color = "LightGreen";
					break;
				case LogState.Title:
					color = "Khaki";
					break;
				case LogState.SubTitle:
					color = "LightGrey";
					break;
				case LogState.Error:
					color = "LightPink";
					break;
				case LogState.FatalError:
					color = "Violet";
					break;
			}

			return color;
		}

		/// <summary>
		/// Converts log state to a string value
		/// </summary>
		/// <param name="state">LogState</param>
		/// <returns></returns>
		public string GetLogStateString(LogState state)
		{
			return state.ToString();
		}

		#endregion

		#region LogLevel

		/// <summary>
		/// Converts SQL Server error severity to Log State
		/// </summary>
		/// <param name="severity">severity code</param>
		/// <returns>LogState</returns>
		protected LogState GetLogStateFromSeverity(int severity)
		{
			// Severities 11 to 18 map to Error and 19 to 25 to FatalError. Anything else,
			// including 0 to 10, maps to None.
			LogState state = LogState.None;
			switch (severity)
			{
				case 11:
				case 12:
				case 13:
				case 14:
				case 15:
				case 16:
				case 17:
				case 18:
					state = LogState.Error;
					break;
				case 19:
				case 20:
				case 21:
				case 22:
				case 23:
				case 24:
				case 25:
					state = LogState.FatalError;
					break;
			}
			return state;
		}
		#endregion

		#region Public Methods

        /// <summary>
        /// Write a SQL Server Error message
        /// This method maps SQL Server error numbers into LogState
        /// </summary>
        /// <param name="errorNum">SQL Server error #</param>
        /// <param name="str">string description of error [sqlerror.desription]</param>
        public void Write(int lineNum, int errorClass, int errorNum, string str)
        {
            // The error class, not the error number, decides the row state.
            LogState state = GetLogStateFromSeverity(errorClass);
            string topic = "Sql Server";
            string desc = String.Format("Line#: {0}, Class: {1}, Number: {2}: {3}", lineNum, errorClass, errorNum, str);
            Write(state, topic, desc);
        }

        /// <summary>
        /// Writes a Property message
        /// </summary>
        /// <param name="propertyName">Property name</param>
        /// <param name="propertyDescription">Property value</param>
        public void WriteProperty(string propertyName, string propertyDescription)
        {
            // Levels are compared by their enum order. A message is dropped when the current level
            // ranks below the level it needs.
            if (logLevel < LogLevel.DEBUG)
                return; //bail out
            Write(LogState.Property, propertyName, propertyDescription);
        }

        /// <summary>
        /// Writes a Method message
        /// </summary>
        /// <param name="functionName">function name</param>
        /// <param name="arg1">first argument - if empty string, it won't be written</param>
        /// <param name="arg2">second argument - if empty string, it won't be written</param>
        /// <param name="arg3">third argument - if empty string, it won't be written</param>
        /// <param name="argRest">rest of arguments</param>
        public void WriteFunction(string functionName,
            string arg1, string arg2, string arg3, string argRest)
        {
            if (logLevel < LogLevel.TRACE)
                return; //bail out

            // All four arguments are always formatted, empty ones included, for example "(a, , ,
            // )".
            string str = String.Format("({0}, {1}, {2}, {3})", arg1, arg2, arg3, argRest);
            Write(LogState.Function, functionName, str);
        }

        /// <summary>
        /// Writes an Event message
        /// </summary>
        /// <param name="title">event title</param>
        /// <param name="description">event description</param>
        public void WriteEvent(string title, string description)
        {
            if (logLevel < LogLevel.TRACE)
                return; //bail out
            Write(LogState.Event, title, description);
        }

        /// <summary>
        /// Writes an Info message
        /// </summary>
        /// <param name="title">informational title</param>
        /// <param name="description">informational description in detail</param>
        public void WriteInfo(string title, string description)
        {
            if (logLevel < LogLevel.TRACE)
                return; //bail out
            Write(LogState.Info, title, description);
        }

        /// <summary>
        /// Writes a debugging message
        /// </summary>
        /// <param name="title">debug message title</param>
        /// <param name="description">bug message description</param>
        public void WriteDebug(string title, string description)
        {
            if (logLevel < LogLevel.DEBUG)
                return; //bail out
            Write(LogState.Debug, title, description);
        }

        /// <summary>
        /// Writes an Error message
        /// </summary>
        /// <param name="title">error message title</param>
        /// <param name="description">error description</param>
        public void WriteError(string title, string description)
        {
            if (logLevel < LogLevel.ERROR)
                return; //bail out
            // Recording an error makes Dispose keep the file even when DeleteOnExit is set.
            _isErrors = true;
            Write(LogState.Error, title, description);
        }

        /// <summary>
        /// Writes a Fatal error message
        /// </summary>
        /// <param name="title">fatal error title</param>
        /// <param name="description">fatal error description</param>
        public void WriteFatalError(string title, string description)
        {
            if (logLevel < LogLevel.FATAL)
                return; //bail out
            _isErrors = true;
            Write(LogState.FatalError, title, description);
        }

        /// <summary>
        /// Writes a Warning message
        /// </summary>
        /// <param name="title">warning title</param>
        /// <param name="description">warning description</param>
        public void WriteWarning(string title, string description)
        {
            if (logLevel < LogLevel.WARN)
                return; //bail out
            Write(LogState.Warning, title, description);
        }

        /// <summary>
        /// Writes a Pass message
        /// </summary>
        /// <param name="title">Pass title</param>
        /// <param name="description">Pass description</param>
        public void WritePass(string title, string description)
        {
            // Pass and SubTitle rows skip the level check, so they are written at any level.
            Write(LogState.Pass, title, description);
        }

        /// <summary>
        /// Writes a Subtitle message
        /// </summary>
        /// <param name="title">Subtitle title</param>
        /// <param name="description">Subtitle description</param>
        public void WriteSubTitle(string title, string description)
        {
            Write(LogState.SubTitle, title, description);
        }

        /// <summary>
        /// Main log method that writes to an output file
        /// </summary>
        public void Write(LogState state, string topic, string description)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                // Title and SubTitle rows are one cell spanning all four columns, with the full
                // date. Other rows have four cells: time, state, topic and description.
                switch (state)
                {
                    case LogState.Title:
                    case LogState.SubTitle:
                        sb.Append("<tr bgcolor=\"");
                        sb.Append(GetRowColor(state));
                        sb.Append("\"><td nowrap colspan=\"4\">");
                        // Neither topic nor description is encoded here. Callers must pass
                        // HTML-safe text.
                        sb.Append(DateTime.Now.ToString("MMM dd, yyyy hh:mm:ss tt"));
                        sb.Append(":&nbsp;<b>");
                        sb.Append(topic);
                        sb.Append("</b>&nbsp;");
                        sb.Append(description);
                        sb.Append("</td>");
                        sb.Append("</tr>");
                        break;
                    default:
                        sb.Append("<tr bgcolor=\"");
                        sb.Append(GetRowColor(state));
                        sb.Append("\"><td nowrap>");
                        sb.Append(DateTime.Now.ToString("hh:mm:ss.FFF"));
                        sb.Append("</td>");
                        sb.Append("<td nowrap valign=\"top\">");
                        sb.Append(GetLogStateString(state));
                        sb.Append("</td>");
                        sb.Append("<td nowrap valign=\"top\">");
                        sb.Append(topic);
                        sb.Append("</td>");
                        sb.Append("<td valign=\"top\">");
                        // A null or empty description is shown as "null". Line breaks and
                        // attribute markup apply only to non-empty text.
                        if ((description != null) && (description.Length > 0))
                        {
                            // Only "\r\n" is turned into a line break. A bare "\n" stays as it is.
                            description = description.Replace("\r\n", "<br/>");
                            description = ApplyAttributes(description);
                        }
                        else
                            description = "null";
                        sb.Append(description);
                        sb.Append("</td>");
                        sb.Append("</tr>");
                        break;
                }
                sw.WriteLine(sb.ToString());
                // Each row is flushed at once, so the file is readable while logging is still
                // going on.
                sw.Flush();
            }
            catch (Exception e)
            {
                // Write failures are rethrown with the cause kept as the inner exception.
                throw new Exception("Log File could not be written into: ", e);
            }
        }


        #endregion

        public void SetLogLevel(LogLevel level)
        {
            logLevel = level;
        }

        public LogLevel GetLogLevel()
        {
            return logLevel;
        }
        #region protected methods

        /// <summary>
        /// With the "msbuild" attribute, MSBuild output keywords are wrapped in coloured spans. The
        /// rules run in order on the text already changed, so a later pattern can match inside
        /// markup added earlier.
        /// </summary>
        protected string ApplyAttributes(string description)
        {
            if (_attributeList.Contains("msbuild"))
            {
                //warning/Error link
                description = Regex.Replace(description, "(warning\\s\\w+)", ": <span style=\"background-color:yellow\">$1</span>:",
                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
                //build succeeded
                description = Regex.Replace(description, "(Build succeeded\\.)", "<span style=\"background-color:lightgreen\">$1</span>",
                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
                //error link
                description = Regex.Replace(description, "(error\\s\\w+)", ": <span style=\"background-color:lightpink\">$1</span>:",
                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
                //build failed
                description = Regex.Replace(description, "(Build FAILED\\.)", "<span style=\"background-color:violet\">$1</span>",
                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
                //build started/time elapsed
                description = Regex.Replace(description, "(Build started|Time Elapsed)", "<span style=\"background-color:khaki\">$1</span>",
                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
                //project
                description = Regex.Replace(description, "(Project|Done\\sBuilding\\sProject|Skipping target)\\s\"", "<span style=\"background-color:lightgrey\">$1</span> \"",
                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
                //BUILDING MESSAGE
                description = Regex.Replace(description, "(\\+{3,}\\s+.+?\\s+\\+{3,})",
                    "<span style=\"background-color:lightblue\">$1</span>",
                    RegexOptions.IgnoreCase | RegexOptions.Multiline);
            }
            return description;
        }
        #endregion
}
}
