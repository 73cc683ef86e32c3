using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Reflection;

namespace DXLog.net
{
	/// <summary>
	/// Writes a contest log out as ADIF text and reads ADIF files back into contact records,
	/// reporting failures by message box.
	/// </summary>
	public class ADIFWorker
	{

		public ADIFWorker()
		{
		}

		public int ExportADIFFile( string _outFileName, ContestData _cdata,
									bool includeXQSO,
									bool includeMultComments,
									bool timeInMinutesOnly,
									bool _useTimes,
									DateTime _start,
									DateTime _end,
									bool _minimalData,
									string _qsoComment,
									string _qslMessage )
		{
			// Save version numbers for ADIF file so the user can find the same version and installer in the future
			AssemblyName curAssem = Assembly.GetExecutingAssembly().GetName();
			DateTime procTime = DateTime.UtcNow;
			String version = String.Format( "{0}.{1}.{2}", curAssem.Version.Major, curAssem.Version.Minor, curAssem.Version.Build );
			String procTimeString = String.Format( "{0:yyyyMMdd HHmmss}", procTime );

			int count = 0;		// Let's count the number of ADIF  records we're going to export
			try
			{
				if ( File.Exists( _outFileName ) )
					File.Delete( _outFileName );
				{

					// CreateNew fails if the file reappeared after the delete above;
					// FileShare.None keeps other processes out while records are written.
					using ( FileStream fileStream = new FileStream( _outFileName, FileMode.CreateNew, FileAccess.Write, FileShare.None ) )
					{
						using ( StreamWriter wrt = new StreamWriter( fileStream, Encoding.ASCII ) )
						{
							// Write a start of data comment indicating what program created the file
							wrt.WriteLine( string.Format( "Log exported from {0} v{1} at {2:yyyy-MM-dd HH:mm:ss}Z", "DXLog.net", version, procTime ) );
							// Header text before the first tag is free-form, so plain comment
							// lines can precede the ADIF fields.
							if ( _useTimes )
							{
								wrt.WriteLine( string.Format( "Contains log entries after {0:yyyy-MM-dd HH:mm:ss}Z and before {1:yyyy-MM-dd HH:mm:ss}Z", _start, _end ) );
							}
							if ( _cdata.activeContest.cdata.ContestName != null && _cdata.activeContest.cdata.ContestName != "" )
							{
								wrt.WriteLine( "Contest: {0}", _cdata.activeContest.cdata.ContestName );
							}
							// Write standard ADIF file header
							// After this we can insert the QSO records. Work through the list of QSOs in the data and use a contest filter to create valid ADIF records.
							wrt.WriteLine( string.Format( "<PROGRAMID:{0}>{1}", "DXLog".Length, "DXLog".ToUpper() ) );
							wrt.WriteLine( string.Format( "<PROGRAMVERSION:{0}>{1}", version.Length, version ) );
							wrt.WriteLine( string.Format( "<CREATED_TIMESTAMP:{0}>{1}", procTimeString.Length, procTimeString ) );
							wrt.WriteLine( string.Format( "<ADIF_VER:{0}>{1}", "3.1.5".Length, "3.1.5" ) );
							wrt.WriteLine( "<EOH>" );   // End of header marker

							int cnt = _cdata.QSOList.Count;
							for ( int i = 0; i < cnt; i++ )
							{
								DXQSO qso = _cdata.QSOList[i];
								// A contact passes only if it is not an X contact (unless those
								// are requested) and, when a window is used, its time falls inside
								// the inclusive range from _start to _end.
								if ( ( includeXQSO || !qso.XQSO ) && ( !_useTimes || ( qso.QSOTime >= _start && qso.QSOTime <= _end ) ) ) // False if QSO should not be included (i.e. !( includeXQSO == false && qso.XQSO == true ) )
								{
									if ( _cdata.dalHeader.Callsign != qso.Callsign )			// Skip contacts with our own callsign
									{
										String s = _cdata.activeContest.ADIFQSOLine(qso, includeXQSO, includeMultComments, timeInMinutesOnly, _minimalData, _qsoComment, _qslMessage );
										wrt.WriteLine( s );
										count++;
									}
								}
							}
						}
					}
				}
			}
			catch ( Exception myEx )
			{
				MessageBox.Show( myEx.Message, "ADIF export error", MessageBoxButtons.OK, MessageBoxIcon.Error );
				// A zero count tells the caller not to use the partially written file.
				count = 0; // stop the partial file from being processed
			}

			return count;
		}

		/// <summary>
		/// Returns the contacts that parsed and are not X contacts; bad records are reported and
		/// skipped, and a read error ends the import with what was parsed so far.
		/// </summary>
		public List<DXQSO> ImportADIFFile( string _inFileName, ContestData _cdata, string _filterCall )
		{
			bool readingHeader = true;
			List<DXQSO> qsos = new List<DXQSO>();
			string curQSO = string.Empty;
			string aline;
			int lineno = 0;		// for error reports

			// From https://adif.org.uk/314/ADIF_314.htm
			// Start of header marker
			/* * Complete header

			Header records defined in the ADIF Specification are optional and must not be relied upon for critical information.
			Historically, they have been used for the contents to be displayed to users. The only officially defined header record is
			 	ADIF_VER which indicates the version of the specification that was used to construct the file.
			 	The end of any header is explicitly indicated by an <EOH> marker. */
			/*  Example of a complete header 
			<ADIF_VER:5>3.1.5
			<PROGRAMID:9>WSJT-X v1
			<CREATED_TIMESTAMP:16>20240416 102715
			<EOH>
			*/
			try
			{
				Match matchResult;
				using ( StreamReader sr = File.OpenText( _inFileName ) )
				{
					while ( !sr.EndOfStream )
					{
						lineno++;
						aline = sr.ReadLine().Trim();
						// A file whose first line begins with a tag has no header, so record
						// parsing starts at once.
						if ( lineno == 1 && aline.Length > 0 && aline.StartsWith( "<" ) )
						{
							readingHeader = false;
						}
						if ( readingHeader )                                                // Scanning header
						{
							matchResult = Regex.Match( aline, "(?i)<EOH>" ); // End of header marker
							if ( matchResult.Success )
							{
								readingHeader = false;
								// Text after <EOH> on the same line already belongs to the first
								// record.
								aline = aline.Substring( matchResult.Index + matchResult.Length );
							}
						}
						if ( readingHeader || aline.Length == 0 )      // Either
							continue;
						else if ( ( !readingHeader ) && ( matchResult = Regex.Match( aline, "(?i)<EOR>" ) ).Success )              // > end of QSO, only after reading headers
						{
							// A record may span several lines; the pieces are joined with no
							// separator, so tags split across lines still rejoin. Each <EOR> on the
							// line ends one record.
							do
							{
								curQSO += aline.Substring( 0, matchResult.Index );
								DXQSO qso = _cdata.activeContest.CreateQSOFromADIFRecord( curQSO, _filterCall );
								if ( qso != null )
								{
									if ( !qso.XQSO )
									{  // We need XQSO records to be processed for ADIFWorker to be used as a general library. Filter them out by design in importQSO
										qsos.Add( qso );
									}
								}
								else
								{
									// Long records are cut to 256 characters to keep the message box
									// readable.
									string s = "Problem record ignored: " + ( curQSO.Length > 256 ? curQSO.Substring( 0, 256 ) + "..." : curQSO );
									MessageBox.Show( s, "ADIF import error", MessageBoxButtons.OK, MessageBoxIcon.Error );
								}
								curQSO = string.Empty;
								aline = aline.Substring( matchResult.Index + matchResult.Length );
							} while ( ( matchResult = Regex.Match( aline, "(?i)<EOR>" ) ).Success );
							// Start new QSO record if any remains - we've checked for Headers
							curQSO = aline;
						}
						else
						{ // > continue building qso record
							curQSO += aline;
						}
					}
				}
			}
			catch(Exception)
			{
				// interrupted file perhaps
				String s = "Import interrupted. Problem record: " + ( curQSO.Length > 256 ? curQSO.Substring( 0, 256 ) + "..." : curQSO );
				MessageBox.Show( s, "ADIF import error", MessageBoxButtons.OK, MessageBoxIcon.Error );
			}
			return qsos;
		}

	}
}
