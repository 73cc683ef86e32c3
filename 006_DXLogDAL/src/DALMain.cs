using System;
using System.Collections.Generic;
using System.IO;

namespace DXLogDAL
{
    public class DALMain
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DALMain(string fileName)
        {
            _fileName = fileName;
            _fstream = File.Open(_fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);

            CheckFileVersion();
        }

        /// <summary>
        /// Close open stream
        /// </summary>
        public void Close()
        {
            if (_fstream != null)
            {
                _fstream.Close();
            }
        }

        
        /// <summary>
        /// Write a logfile header
        /// </summary>
        public void WriteHeader(DALHeader _header)
        {
            _header.CreateStruct();

            byte[] _buffer = _header.StructToByteArray(_header._structHeader);

            _fstream.Position = 0;

            _fstream.Write(_buffer, 0, _buffer.Length);
            _fstream.Flush(true);
        }

        /// <summary>
        /// Read the log file header
        /// </summary>
        public DALHeader ReadHeader()
        {
            // Create new header objet
            DALHeader _header = new DALHeader();
            // Create data buffer with header's size
            byte[] _buffer = new byte[_header.StructSize];

            // Set position to beginning of the file
            _fstream.Position = 0;
            // Fill buffer with header data
            _fstream.Read(_buffer, 0, _header.StructSize);

            // Read data from buffer
            _header.GetHeaderFromStructure(_buffer);

            return _header;
        }

        /// <summary>
        /// Read the log file header
        /// </summary>
        public DALHeader ReadHeader(string _version)
        {
            // Create new header objet
            DALHeader _header = new DALHeader();
            // Create data buffer with header's size
            byte[] _buffer = new byte[_header.StructSize];

            // Set position to beginning of the file
            _fstream.Position = 0;
            // Fill buffer with header data
            _fstream.Read(_buffer, 0, _header.StructSize);

            // Read data from buffer
            _header.GetHeaderFromStructure(_buffer, _version);

            return _header;
        }


        /// <summary>
        /// Write a logfile QSO
        /// </summary>
        public void WriteQSO(DALQSO _qso)
        {
            DALHeader _header = new DALHeader();
            _qso.CreateStruct();

            byte[] _buffer = _qso.StructToByteArray(_qso._structQSO);

            // Records sit right after the header at fixed size and IDQSO is 1-based, so with a
            // 100-byte header and 50-byte records, ID 3 lands at 100 + 2 * 50 = 200. A non-numeric
            // ID makes int.Parse throw.
            _fstream.Position = _header.StructSize + (int.Parse(_qso.IDQSO) - 1) * _qso.StructSize;
            _fstream.Write(_buffer, 0, _buffer.Length);
            _fstream.Flush(true);
        }

        /// <summary>
        /// Read all QSO from file
        /// </summary>
        public List<DALQSO> ReadAllQSO()
        {
            List<DALQSO> _lstQSO = new List<DALQSO>();

            DALQSO _qso = new DALQSO();

            // Read from the beginning of qso section
            _fstream.Position = (new DALHeader()).StructSize;

            // Create data buffer with structure size
            byte[] _buffer = new byte[_qso.StructSize];

            // Read qso if any across the file
            while (_fstream.Read(_buffer, 0, _qso.StructSize) > 0)
            {
                _qso.GetHeaderFromStructure(_buffer);
                _lstQSO.Add(_qso);

                // A new object is needed for each record because the list holds references.
                // Reusing one object would make every entry the same record.
                _qso = new DALQSO();
            }

            return _lstQSO;
        }


        private List<DALQSO> ReadAllQSO(string Version)
        {
            List<DALQSO> _lstQSO = new List<DALQSO>();

            DALHeader header = new DALHeader();

            DALQSO _qso = new DALQSO();
            // An empty version string is treated as the latest version.
            int fileVersion = int.Parse(Version == string.Empty?_latestVersion:Version);

            // Read from the beginning of qso section
            _fstream.Position = header.StructSize;

            // Create data buffer with structure size
            byte[] _buffer;
            // The record buffer size has to match the layout the file was written with. Versions 1
            // to 6 and 7 to 8 each have their own size, and anything else uses the current size.
            if (fileVersion >= 1 && fileVersion <= 6)
                _buffer = new byte[_qso.OldStructSize];
            else if (fileVersion >= 7 && fileVersion <= 8)
                _buffer = new byte[_qso.OldV8StructSize];
            else
                _buffer = new byte[_qso.StructSize];
            
            // Read qso if any across the file
            while (_fstream.Read(_buffer, 0, _buffer.Length) > 0)
            {
                _qso.GetHeaderFromStructure(_buffer, Version);
                _lstQSO.Add(_qso);

                _qso = new DALQSO(); 
            }

            return _lstQSO;
        }


        private void CheckFileVersion()
        {
            // A new, empty file has no header yet, so no version check or migration is done.
            if(_fstream.Length == 0)
                return;

            var header = ReadHeader();

            if(header.Version != _latestVersion)
            {
                // The backup is taken before migration so the old-format data stays intact if the
                // rewrite fails.
                CreateBackupFile();
                MigrateFile(header.Version);
            }
        }

        public void CreateBackupFile()
        {
            var backupFileName = _fileName + ".bak";
            var backupSuffix = 0;

            // Append count if file with that name Exists
            while(File.Exists(backupFileName))
            {
                backupSuffix++;
                backupFileName = _fileName + ".bak" + backupSuffix.ToString();
            }

            // The stream is opened with FileShare.None, so it has to be closed before File.Copy
            // can read the file. It is then reopened with the same mode.
            _fstream.Close();
            File.Copy(_fileName, backupFileName);
            _fstream = File.Open(_fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
        }

        private void MigrateFile(string startVersion)
        {
            var header = ReadHeader(startVersion);

            // Write header to file with latest version number
            header.Version = _latestVersion;
            // The header is read with the old version's layout before being rewritten, so it is
            // converted before any record is touched.
            WriteHeader(header);

            // Then read each QSO
            List<DALQSO> lstQSO = ReadAllQSO(startVersion);

            // for migration from below 9 to 9 or above, we need to delete the extra bytes at the end of file
            if (int.Parse(_latestVersion) >= 9 && int.Parse(startVersion == string.Empty ? _latestVersion : startVersion) < 9)
            {
              // Older records are shorter, so after the current-size records are rewritten, bytes
              // left past the new end would be read as extra records. Cutting the file back to the
              // header first removes them.
              _fstream.SetLength(header.StructSize);
            }

            // Write each qso to file in the new format with latest version number
            foreach (DALQSO _qso in lstQSO)
            {
                WriteQSO(_qso);
            }
        }

        private string _fileName;
        private FileStream _fstream;
        private string _latestVersion = "10";
    }
}
