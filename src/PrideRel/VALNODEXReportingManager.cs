/*
 * Writes an integration report to a text file next to the data folder. Start creates a timestamped
 * file and writes a header with the start time. The Report methods append lines, and Stop writes
 * the elapsed time and closes the file. The writer is static, so all instances share one file and
 * a later Start replaces it. Report calls only work after Start and before Stop.
 */
using UnityEngine;
using System;
using System.IO;

namespace PrideRel
{
	public class VALNODEXReportingManager
	{
		#region Members

		private FileInfo IntegrationReportFileInfo;

		private string IntegrationReportFilenameBase = "IntegrationReport_";
		private string IntegrationReportFilenameExt = ".txt";

		private string LineSeparator = "-----------------------------------------------------------";

		private DateTime StartReportTime;

		/// <summary>
		/// Null until Start runs; any report call made before then throws NullReferenceException.
		/// </summary>
		private static TextWriter IntegrationReportFileWriter = null;

		#endregion

		#region Methods

		public VALNODEXReportingManager() {
		}

		public void Start()
		{
			string absPath = Application.dataPath;
			// Goes up one level from the data folder. In the editor, dataPath is the Assets
			// folder, so the file lands in the project folder.
			absPath += "/../";

			// The name carries the local time as year, month and day, an underscore, then 24-hour
			// hours, minutes and seconds. CreateText overwrites a file of the same name.
			IntegrationReportFileInfo = new FileInfo(absPath + IntegrationReportFilenameBase + DateTime.Now.ToString("yyyyMMdd_HHmmss") + IntegrationReportFilenameExt);

			IntegrationReportFileWriter = IntegrationReportFileInfo.CreateText();

			// Init report time
			StartReportTime = DateTime.Now;

			// Write start time header
			IntegrationReportFileWriter.WriteLine(LineSeparator);
			IntegrationReportFileWriter.WriteLine("--------------| PRIDEREL INTEGRATION REPORT |------------");
			IntegrationReportFileWriter.WriteLine(LineSeparator);
			IntegrationReportFileWriter.WriteLine();
			IntegrationReportFileWriter.WriteLine(StartReportTime.ToString("MM/dd/yyyy HH:mm:ss"));
			IntegrationReportFileWriter.WriteLine();
			IntegrationReportFileWriter.WriteLine(LineSeparator);
		}

		public void Stop()
		{
			// Write total time
			TimeSpan total = DateTime.Now - StartReportTime;

			// Whole minutes in total, then the seconds left, so a run of 1 h 2 min 5 s reads
			// "62mn 5s".
			IntegrationReportFileWriter.WriteLine("Report total time: " + (int)total.TotalMinutes + "mn " + total.Seconds + "s.");
			IntegrationReportFileWriter.WriteLine(LineSeparator);

			// Close file
			IntegrationReportFileWriter.Close();
		}

		public void ReportObjectName(string objectName)
		{
			IntegrationReportFileWriter.WriteLine("Parsing Object: " + objectName);
		}

		public void ReportFoundHandle(string handleName, bool separator = true)
		{
			// separator defaults to true, which puts a separator line before each handle entry.
			if (separator)
				IntegrationReportFileWriter.WriteLine(LineSeparator);
			IntegrationReportFileWriter.WriteLine("Found Handle: " + handleName);
		}

		public void ReportNotFoundHandle(string handleName, bool separator = true)
		{
			if (separator)
				IntegrationReportFileWriter.WriteLine(LineSeparator);
			IntegrationReportFileWriter.WriteLine("MISSING Handle: " + handleName);
		}

		public void ReportLine(string line)
		{
			IntegrationReportFileWriter.WriteLine(line);
		}

		public void ReportSeparator()
		{
			IntegrationReportFileWriter.WriteLine(LineSeparator);
		}

		public void WriteLine()
		{
			IntegrationReportFileWriter.WriteLine();
		}

		#endregion

	}
}
