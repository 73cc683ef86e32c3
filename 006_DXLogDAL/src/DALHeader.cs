/*
 * Keeps a contest log's station header in public string fields and converts it to and from a
 * fixed-size binary block through .NET marshalling. Writing takes two steps in order. CreateStruct
 * copies the public fields into the _structHeader layout, then StructToByteArray marshals a struct
 * into a buffer of StructSize bytes. Reading runs the other way: GetHeaderFromStructure marshals a
 * buffer into the layout picked by a version string, a ConvertHeader overload lifts any older
 * layout into StructHeader, and GetValuesFromStruct copies the result back into the public fields.
 * Per-form window layouts and a string dictionary of custom parameters sit beside these and are
 * not part of the marshalled header.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace DXLogDAL
{
    /// <summary>
    /// The public fields are the working copy the program edits. _structHeader is a staging area
    /// that matches them only right after CreateStruct or a GetHeaderFromStructure call, because
    /// edits to the fields do not flow into it by themselves.
    /// </summary>
    public class DALHeader
    {
      /// <summary>
      /// Static copy of the buffer size, readable without an instance. It holds the same value as
      /// StructSize, so changing one without the other leaves them out of step.
      /// </summary>
      public static int SStructSize = 14336;
      /// <summary>
      /// Size in bytes of the buffer that StructToByteArray allocates. The struct handed to that
      /// method must marshal into no more than this many bytes, and bytes past the struct's own
      /// size are left zero.
      /// </summary>
      public int StructSize = 14336;
      /// <summary>
      /// Layout version that CreateStruct writes into the five-byte Version slot. A header read
      /// overwrites it with the version string stored in the buffer, so after an older header is
      /// read this field keeps that older string rather than "10".
      /// </summary>
      public string Version = "10";

      /// <summary>
      /// The station fields are copied one to one into StructHeader by CreateStruct and back by
      /// GetValuesFromStruct. Text longer than its slot there is cut off when marshalled.
      /// </summary>
      public string Callsign = "";
      public string GridSquare = "";
      public string Exchange = "";
      public string DXCCPrefix = "";
      /// <summary>
      /// Stored in the WAZZone slot of StructHeader. The names differ, but CreateStruct and
      /// GetValuesFromStruct pair these two explicitly.
      /// </summary>
      public string CQZone = "";
      public string ITUZone = "";
      public string State = "";
      public string Name = "";
      public string Address1 = "";
      public string Address2 = "";
      /// <summary>
      /// Stored in the Address3 slot, so it round-trips through the binary header.
      /// </summary>
      public string AddressCountry = "";
      /// <summary>
      /// AddressCity, AddressState, AddressZip, RequestCertificate and Email have no slot in
      /// StructHeader. CreateStruct does not copy them, so they are absent from the bytes
      /// StructToByteArray produces, and a header read leaves them as they were.
      /// </summary>
      public string AddressCity = "";
      public string AddressState = "";
      public string AddressZip = "";
      public string RequestCertificate = "";
      public string Email = "";
      public string Club = "";
      public string ContestName = "";
      public string ContestCategory = "";
      public string ContestMode = "";
      public string ContestOverlay = "";
      /// <summary>
      /// Like the address fields above, this has no StructHeader slot and is neither marshalled nor
      /// changed by a read.
      /// </summary>
      public string ContestStation = "";
      public string ContestClass = "";
      public string ContestOPName = "";
      public string ContestPower = "";
      public string ContestOperators = "";
      /// <summary>
      /// CW message texts of the main set. The constructor fills them with defaults, and any header
      /// read replaces them. Tokens such as $MYCALL are kept as plain text; nothing in this class
      /// expands them.
      /// </summary>
      public string  CWMessage1 = "";
      public string CWMessage2 = "";
      public string CWMessage3 = "";
      public string CWMessage4 = "";
      public string CWMessage5 = "";
      public string CWMessage6 = "";
      public string CWMessage7 = "";
      public string CWMessageINS = "";
      public string CWMessagePLUS = "";

      /// <summary>
      /// Search-and-pounce counterparts of the CW messages, also seeded by the constructor. Reading
      /// a version 1 to 4 header sets them to null, because those ConvertHeader overloads leave the
      /// slots unset and GetValuesFromStruct copies them across.
      /// </summary>
      public string SP_CWMessage1 = "";
      public string SP_CWMessage2 = "";
      public string SP_CWMessage3 = "";
      public string SP_CWMessage4 = "";
      public string SP_CWMessage5 = "";
      public string SP_CWMessage6 = "";
      public string SP_CWMessage7 = "";
      public string SP_CWMessageINS = "";
      public string SP_CWMessagePLUS = "";
      /// <summary>
      /// Per-form window layouts keyed by FormID, managed by GetWPOS and SetWPOS. This list is
      /// separate from the FormLayout arrays in StructHeader: neither CreateStruct nor
      /// GetValuesFromStruct copies between the two.
      /// </summary>
      public List<CustomFormLayoutClass> FormLayoutList = new List<CustomFormLayoutClass>();
      /// <summary>
      /// Marshalled into a two-byte slot, so a single character survives. Reading a version 8 or 9
      /// header sets it to "0", and reading version 7 or older sets it to null.
      /// </summary>
      public string LiveScoreAutoSend = "";
      /// <summary>
      /// Fixed binary record of one window's settings, embedded by value in the header arrays. With
      /// no StructLayout attribute the struct marshals sequentially, so field order and each
      /// SizeConst fix the byte offsets. Reordering or resizing a field shifts every later field
      /// and every later slot of each header layout that embeds it.
      /// </summary>
      public struct StructFormLayout
      {
        /// <summary>
        /// One byte in the binary form, instead of the four-byte default that marshalling uses for
        /// bool.
        /// </summary>
        [MarshalAs(UnmanagedType.I1)]
        public bool State;
        [MarshalAs(UnmanagedType.I2)]
        public Int16 LocX;
        [MarshalAs(UnmanagedType.I2)]
        public Int16 LocY;
        /// <summary>
        /// Inline 20-byte text. The marshaller null-terminates it, so at most 19 characters are
        /// kept when written.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string FontName;
        [MarshalAs(UnmanagedType.U1)]
        public byte FontSize;
        /// <summary>
        /// Inline array of exactly 20 ints. A struct made with new StructFormLayout() has this
        /// array null, and that is what GetWPOS returns for an unknown form.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public int[] ColorFlags;
        [MarshalAs(UnmanagedType.I2)]
        public Int16 Width;
        [MarshalAs(UnmanagedType.I2)]
        public Int16 Height;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 2)]
        public string Flag;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 1)]
        public string TitleBarColor;
        /// <summary>
        /// Private and never assigned in this class, so only marshalling a header read fills it.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        private string Reserved;
        [MarshalAs(UnmanagedType.I2)]
        public Int16 FixedSize;
      }
      /// <summary>
      /// Current header layout, read for version "10" and for any version string that
      /// GetHeaderFromStructure does not list. Every older layout is lifted into this one by a
      /// ConvertHeader overload. A new slot therefore has to go after the last existing one so
      /// stored "10" headers keep their offsets, and each overload must give it a value or older
      /// headers leave it null.
      /// </summary>
      public struct StructHeader
      {
        /// <summary>
        /// Every string slot is ByValTStr with the default ANSI character set: SizeConst bytes
        /// inline, one byte per character, with the last byte kept for the terminator. So Version
        /// holds up to four characters and Callsign up to fifteen.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string Version;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Callsign; // station callsign
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
        public string GridSquare; // Callsign grid square	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string Exchange; // sent exchange	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string DXCCPrefix; // DXCC prefix of QTH	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string WAZZone; // CQ/WAZ Zone
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string ITUZone; // ITU Zone	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string State; // This is the state for multi state contests
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Name; // Name of the operator
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Address1; // Address line 1
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Address2; // Address line 2
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Address3; // Address line 3
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Club; // Club	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestName; // Contest Name
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestCategory; // Contest Category
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestMode; // Contest Mode
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestOverlay; // Contest Overlay
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestClass; // Contest Class
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestOPName; // Operation name
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestPower; // Power
        /// <summary>
        /// 101 bytes, so up to 100 characters of operator text.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)]
        public string ContestOperators; // Operators
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage1; // CW Message 1
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage2; // CW Message 2
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage3; // CW Message 3
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage4; // CW Message 4
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage5; // CW Message 5
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage6; // CW Message 6
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage7; // CW Message 7
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessageINS; // CW Message INS
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessagePLUS; // CW Message PLUS
        /// <summary>
        /// Holds 25 layouts inline; FormLayout2 adds 15 more after the search-and-pounce texts, 40
        /// in all. This puts the first 25 at the same offset as in the version 5, 7 and 9 layouts.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 25)]
        public StructFormLayout[] FormLayout; // Window Position

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage1; // Search&Pounce CW Message 1
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage2; // Search&Pounce CW Message 2
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage3; // Search&Pounce CW Message 3
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage4; // Search&Pounce CW Message 4
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage5; // Search&Pounce CW Message 5
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage6; // Search&Pounce CW Message 6
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage7; // Search&Pounce CW Message 7
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessageINS; // Search&Pounce CW Message INS
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessagePLUS; // Search&Pounce CW Message PLUS

        /// <summary>
        /// After a version 7 or 9 header is converted, this holds 15 default layouts, because those
        /// overloads replace it with a fresh array.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public StructFormLayout[] FormLayout2; // More Window Position

        /// <summary>
        /// Last slot of the current layout, and the only one the version 9 layout lacks.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst=2)]
        public string LiveScoreAutoSend; // Live score autosend
      }

      // ver 2 Header
      public struct StructHeader_v2
      {
        /// <summary>
        /// Read for version strings "1" and "2". Unlike the later layouts it has no ContestOPName
        /// slot and gives each CW message 50 bytes instead of 100, so every field from ContestPower
        /// on sits at a different offset than in StructHeader.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string Version;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Callsign; // station callsign
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
        public string GridSquare; // Callsign grid square	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string Exchange; // sent exchange	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string DXCCPrefix; // DXCC prefix of QTH	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string WAZZone; // CQ/WAZ Zone
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string ITUZone; // ITU Zone
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string State; // This is the state for multi state contests
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Name; // Name of the operator
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Address1; // Address line 1
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Address2; // Address line 2
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Address3; // Address line 3
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Club; // Club	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestName; // Contest Name
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestCategory; // Contest Category
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestMode; // Contest Mode
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestOverlay; // Contest Overlay
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestClass; // Contest Class
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestPower; // Power
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)]
        public string ContestOperators; // Operators
        /// <summary>
        /// 50-byte CW slots, so converted values always fit the 100-byte slots of StructHeader.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string CWMessage1; // CW Message 1
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string CWMessage2; // CW Message 2
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string CWMessage3; // CW Message 3
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string CWMessage4; // CW Message 4
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string CWMessage5; // CW Message 5
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string CWMessage6; // CW Message 6
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string CWMessage7; // CW Message 7
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string CWMessageINS; // CW Message INS
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string CWMessagePLUS; // CW Message PLUS
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 25)]
        public StructFormLayout[] FormLayout; // Window Position
      }

      /// <summary>
      /// Read for version strings "3" and "4". It is the version 2 layout plus a ContestOPName slot
      /// after ContestClass, still with 50-byte CW messages and no search-and-pounce texts.
      /// </summary>
      public struct StructHeader_v4
      {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string Version;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Callsign; // station callsign
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
        public string GridSquare; // Callsign grid square	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string Exchange; // sent exchange	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string DXCCPrefix; // DXCC prefix of QTH	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string WAZZone; // CQ/WAZ Zone
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string ITUZone; // ITU Zone
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string State; // This is the state for multi state contests
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Name; // Name of the operator
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Address1; // Address line 1
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Address2; // Address line 2
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Address3; // Address line 3
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Club; // Club	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestName; // Contest Name
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestCategory; // Contest Category
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestMode; // Contest Mode
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestOverlay; // Contest Overlay
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestClass; // Contest Class
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestOPName; // Contest Operation Name
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestPower; // Power
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)]
        public string ContestOperators; // Operators
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string CWMessage1; // CW Message 1
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string CWMessage2; // CW Message 2
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string CWMessage3; // CW Message 3
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string CWMessage4; // CW Message 4
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string CWMessage5; // CW Message 5
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string CWMessage6; // CW Message 6
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string CWMessage7; // CW Message 7
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string CWMessageINS; // CW Message INS
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 50)]
        public string CWMessagePLUS; // CW Message PLUS
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 25)]
        public StructFormLayout[] FormLayout; // Window Position
      }

      // ver 5 Header
      public struct StructHeader_v5
      {
        /// <summary>
        /// Read for version strings "5" and "6". The CW messages grow to 100 bytes and nine
        /// search-and-pounce texts follow FormLayout, but the ConvertHeader overload for this
        /// layout ignores those texts and derives its own.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string Version;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Callsign; // station callsign
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
        public string GridSquare; // Callsign grid square	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string Exchange; // sent exchange	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string DXCCPrefix; // DXCC prefix of QTH	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string WAZZone; // CQ/WAZ Zone
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string ITUZone; // ITU Zone
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string State; // This is the state for multi state contests
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Name; // Name of the operator
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Address1; // Address line 1
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Address2; // Address line 2
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Address3; // Address line 3
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Club; // Club	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestName; // Contest Name
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestCategory; // Contest Category
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestMode; // Contest Mode
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestOverlay; // Contest Overlay
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestClass; // Contest Class
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestOPName; // Contest Operation Name
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestPower; // Power
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)]
        public string ContestOperators; // Operators
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage1; // CW Message 1
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage2; // CW Message 2
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage3; // CW Message 3
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage4; // CW Message 4
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage5; // CW Message 5
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage6; // CW Message 6
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage7; // CW Message 7
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessageINS; // CW Message INS
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessagePLUS; // CW Message PLUS
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 25)]
        public StructFormLayout[] FormLayout; // Window Position

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage1; // Search&Pounce CW Message 1
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage2; // Search&Pounce CW Message 2
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage3; // Search&Pounce CW Message 3
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage4; // Search&Pounce CW Message 4
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage5; // Search&Pounce CW Message 5
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage6; // Search&Pounce CW Message 6
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage7; // Search&Pounce CW Message 7
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessageINS; // Search&Pounce CW Message INS
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessagePLUS; // Search&Pounce CW Message PLUS
      }

      // ver 7 Header
      public struct StructHeader_v7
      {
        /// <summary>
        /// Read for version string "7". It matches StructHeader_v5 field for field; the two differ
        /// only in how ConvertHeader treats the search-and-pounce texts.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string Version;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Callsign; // station callsign
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
        public string GridSquare; // Callsign grid square	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string Exchange; // sent exchange	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string DXCCPrefix; // DXCC prefix of QTH	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string WAZZone; // CQ/WAZ Zone
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string ITUZone; // ITU Zone
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string State; // This is the state for multi state contests
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Name; // Name of the operator
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Address1; // Address line 1
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Address2; // Address line 2
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Address3; // Address line 3
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Club; // Club	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestName; // Contest Name
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestCategory; // Contest Category
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestMode; // Contest Mode
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestOverlay; // Contest Overlay
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestClass; // Contest Class
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestOPName; // Contest Operation Name
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestPower; // Power
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)]
        public string ContestOperators; // Operators
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage1; // CW Message 1
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage2; // CW Message 2
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage3; // CW Message 3
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage4; // CW Message 4
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage5; // CW Message 5
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage6; // CW Message 6
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage7; // CW Message 7
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessageINS; // CW Message INS
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessagePLUS; // CW Message PLUS
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 25)]
        public StructFormLayout[] FormLayout; // Window Position

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage1; // Search&Pounce CW Message 1
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage2; // Search&Pounce CW Message 2
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage3; // Search&Pounce CW Message 3
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage4; // Search&Pounce CW Message 4
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage5; // Search&Pounce CW Message 5
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage6; // Search&Pounce CW Message 6
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage7; // Search&Pounce CW Message 7
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessageINS; // Search&Pounce CW Message INS
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessagePLUS; // Search&Pounce CW Message PLUS        
      }

      // ver 9 Header - Nuova struttura per form layout
      public struct StructHeader_v9
      {
        /// <summary>
        /// Read for version strings "8" and "9". It is the version 7 layout plus FormLayout2, which
        /// makes it the current layout without LiveScoreAutoSend.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 5)]
        public string Version;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Callsign; // station callsign
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 7)]
        public string GridSquare; // Callsign grid square	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string Exchange; // sent exchange	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string DXCCPrefix; // DXCC prefix of QTH	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string WAZZone; // CQ/WAZ Zone
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 3)]
        public string ITUZone; // ITU Zone
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 11)]
        public string State; // This is the state for multi state contests
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Name; // Name of the operator
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Address1; // Address line 1
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Address2; // Address line 2
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Address3; // Address line 3
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string Club; // Club	
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestName; // Contest Name
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestCategory; // Contest Category
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestMode; // Contest Mode
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestOverlay; // Contest Overlay
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestClass; // Contest Class
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestOPName; // Contest Operation Name
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 51)]
        public string ContestPower; // Power
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 101)]
        public string ContestOperators; // Operators
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage1; // CW Message 1
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage2; // CW Message 2
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage3; // CW Message 3
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage4; // CW Message 4
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage5; // CW Message 5
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage6; // CW Message 6
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessage7; // CW Message 7
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessageINS; // CW Message INS
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string CWMessagePLUS; // CW Message PLUS
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 25)]
        public StructFormLayout[] FormLayout; // Window Position

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage1; // Search&Pounce CW Message 1
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage2; // Search&Pounce CW Message 2
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage3; // Search&Pounce CW Message 3
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage4; // Search&Pounce CW Message 4
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage5; // Search&Pounce CW Message 5
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage6; // Search&Pounce CW Message 6
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessage7; // Search&Pounce CW Message 7
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessageINS; // Search&Pounce CW Message INS
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 100)]
        public string SP_CWMessagePLUS; // Search&Pounce CW Message PLUS

        /// <summary>
        /// Read from the buffer but not carried over: the matching ConvertHeader gives StructHeader
        /// a fresh array of 15 default layouts instead.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public StructFormLayout[] FormLayout2; // More Window Position
      }


      /// <summary>
      /// Staging copy shared by all conversion steps. CreateStruct and the GetHeaderFromStructure
      /// overloads write it, GetValuesFromStruct reads it, and StructToByteArray can take it as the
      /// struct to serialize. Each ConvertHeader overload replaces it whole with new StructHeader()
      /// before filling it, so no slot from an earlier read survives a conversion.
      /// </summary>
      public StructHeader _structHeader;

      /// <summary>
      /// Marshals a struct into a new zero-filled array of StructSize bytes. It reads none of the
      /// public fields, so to write the current header call CreateStruct first and pass
      /// _structHeader.
      /// </summary>
      public byte[] StructToByteArray(object _oStruct)
      {
        try
        {
          byte[] b = new byte[StructSize];
          // Pinned so the garbage collector cannot move the array while Marshal.StructureToPtr
          // writes through its raw address; the handle is released before the array is returned.
          GCHandle h = GCHandle.Alloc(b, GCHandleType.Pinned);
          // False because the target is a fresh array, with no earlier native copy whose strings
          // or arrays would need freeing.
          Marshal.StructureToPtr(_oStruct, h.AddrOfPinnedObject(), false);
          h.Free();
          return b;
        }
        catch (Exception Except)
        {
          throw Except;
        }
      }
      /// <summary>
      /// Only the CW and search-and-pounce texts get defaults here; every other string keeps its
      /// empty initializer. A later header read overwrites all of them, with null for slots an
      /// older layout lacks.
      /// </summary>
      public DALHeader()
      {
        CWMessage1 = "CQ $MYCALL $MYCALL TEST";
        CWMessage2 = "$RST $EXCHANGE";
        CWMessage3 = "$EXCHANGE";
        CWMessage4 = "$MYCALL";
        CWMessage5 = "$LOGGEDCALL";
        CWMessage6 = "AGN?";
        CWMessage7 = "?";
        CWMessageINS = "$F2";
        CWMessagePLUS = "$CORRECT TU $CR $MYCALL";

        SP_CWMessage1 = "$MYCALL";
        SP_CWMessage2 = "$RST $EXCHANGE";
        SP_CWMessage3 = "$EXCHANGE";
        SP_CWMessage4 = "$MYCALL";
        SP_CWMessage5 = "$LOGGEDCALL";
        SP_CWMessage6 = "AGN?";
        SP_CWMessage7 = "?";
        // Differs from the "$F2" that ConvertHeader puts in this slot when lifting a version 5 or
        // 6 header.
        SP_CWMessageINS = "$F2$CR";
        SP_CWMessagePLUS = "$CR";
      }
      /// <summary>
      /// Returns the stored layout for formID, or a default StructFormLayout when none is stored:
      /// numbers zero, State false, strings and ColorFlags null. Entries added through SetWPOS are
      /// unique per ID; if the list held duplicates, Find would return the first.
      /// </summary>
      public StructFormLayout GetWPOS(int formID)
      {
        if (FormLayoutList.Exists(obj => obj.FormID == formID))
        {
          return FormLayoutList.Find(obj => obj.FormID == formID).FormLayout;
        }
        return new StructFormLayout();
      }
      /// <summary>
      /// Replaces any stored layout for formID with _frmLayout and appends the new entry at the end
      /// of the list, so each save moves a form's entry to the end. A formID of -1 is ignored and
      /// nothing is stored. The struct's value fields are copied into the entry, but ColorFlags is
      /// an array and stays shared with the caller.
      /// </summary>
      public void SetWPOS(int formID, StructFormLayout _frmLayout)
      {
        if (formID == -1) return;
        if (FormLayoutList.Exists(obj => obj.FormID == formID))
        {
          // RemoveAll drops every match, so duplicates for this ID are cleared too, leaving
          // exactly one entry after the Add below.
          FormLayoutList.RemoveAll(obj => obj.FormID == formID);
        }
        CustomFormLayoutClass formLayout = new CustomFormLayoutClass();
        formLayout.FormID = formID;
        formLayout.FormLayout = _frmLayout;
        FormLayoutList.Add(formLayout);

      }
      /// <summary>
      /// Copies the public fields into _structHeader ahead of StructToByteArray. Two slots use
      /// other names: CQZone goes to WAZZone and AddressCountry to Address3. FormLayout and
      /// FormLayout2 are not assigned here, so they keep what the last read left in _structHeader,
      /// or null on an instance that has read nothing; FormLayoutList is not consulted.
      /// </summary>
      public void CreateStruct()
      {
        _structHeader.Version = Version;
        _structHeader.Callsign = Callsign;
        _structHeader.GridSquare = GridSquare;
        _structHeader.Exchange = Exchange;
        _structHeader.DXCCPrefix = DXCCPrefix;
        _structHeader.WAZZone = CQZone;
        _structHeader.ITUZone = ITUZone;
        _structHeader.State = State;
        _structHeader.Name = Name;
        _structHeader.Address1 = Address1;
        _structHeader.Address2 = Address2;
        _structHeader.Address3 = AddressCountry;
        _structHeader.Club = Club;
        _structHeader.ContestName = ContestName;
        _structHeader.ContestCategory = ContestCategory;
        _structHeader.ContestMode = ContestMode;
        _structHeader.ContestOverlay = ContestOverlay;
        _structHeader.ContestClass = ContestClass;
        _structHeader.ContestOPName = ContestOPName;
        _structHeader.ContestPower = ContestPower;
        _structHeader.ContestOperators = ContestOperators;
        _structHeader.CWMessage1 = CWMessage1;
        _structHeader.CWMessage2 = CWMessage2;
        _structHeader.CWMessage3 = CWMessage3;
        _structHeader.CWMessage4 = CWMessage4;
        _structHeader.CWMessage5 = CWMessage5;
        _structHeader.CWMessage6 = CWMessage6;
        _structHeader.CWMessage7 = CWMessage7;
        _structHeader.CWMessageINS = CWMessageINS;
        _structHeader.CWMessagePLUS = CWMessagePLUS;
        _structHeader.SP_CWMessage1 = SP_CWMessage1;
        _structHeader.SP_CWMessage2 = SP_CWMessage2;
        _structHeader.SP_CWMessage3 = SP_CWMessage3;
        _structHeader.SP_CWMessage4 = SP_CWMessage4;
        _structHeader.SP_CWMessage5 = SP_CWMessage5;
        _structHeader.SP_CWMessage6 = SP_CWMessage6;
        _structHeader.SP_CWMessage7 = SP_CWMessage7;
        _structHeader.SP_CWMessageINS = SP_CWMessageINS;
        _structHeader.SP_CWMessagePLUS = SP_CWMessagePLUS;
        _structHeader.LiveScoreAutoSend = LiveScoreAutoSend;

      }
      /// <summary>
      /// Lifts a version 1 or 2 header into StructHeader, copying slots by name; the 50-byte CW
      /// texts fit the larger slots. Search-and-pounce texts, FormLayout2 and LiveScoreAutoSend are
      /// left null, and GetValuesFromStruct passes those nulls on to the public fields.
      /// </summary>
      private void ConvertHeader(StructHeader_v2 sh2)
      {
        _structHeader = new StructHeader();
        _structHeader.Version = sh2.Version;
        _structHeader.Callsign = sh2.Callsign;
        _structHeader.GridSquare = sh2.GridSquare;
        _structHeader.Exchange = sh2.Exchange;
        _structHeader.DXCCPrefix = sh2.DXCCPrefix;
        _structHeader.WAZZone = sh2.WAZZone;
        _structHeader.ITUZone = sh2.ITUZone;
        _structHeader.State = sh2.State;
        _structHeader.Name = sh2.Name;
        _structHeader.Address1 = sh2.Address1;
        _structHeader.Address2 = sh2.Address2;
        _structHeader.Address3 = sh2.Address3;
        _structHeader.Club = sh2.Club;
        _structHeader.ContestName = sh2.ContestName;
        _structHeader.ContestCategory = sh2.ContestCategory;
        _structHeader.ContestMode = sh2.ContestMode;
        _structHeader.ContestOverlay = sh2.ContestOverlay;
        _structHeader.ContestClass = sh2.ContestClass;
        _structHeader.ContestOPName = ""; // nothing on the headers
        _structHeader.ContestPower = sh2.ContestPower;
        _structHeader.ContestOperators = sh2.ContestOperators;
        _structHeader.CWMessage1 = sh2.CWMessage1;
        _structHeader.CWMessage2 = sh2.CWMessage2;
        _structHeader.CWMessage3 = sh2.CWMessage3;
        _structHeader.CWMessage4 = sh2.CWMessage4;
        _structHeader.CWMessage5 = sh2.CWMessage5;
        _structHeader.CWMessage6 = sh2.CWMessage6;
        _structHeader.CWMessage7 = sh2.CWMessage7;
        _structHeader.CWMessageINS = sh2.CWMessageINS;
        _structHeader.CWMessagePLUS = sh2.CWMessagePLUS;
        _structHeader.FormLayout = sh2.FormLayout;
      }
      /// <summary>
      /// Upgrades a version 3 or 4 header with the same mapping as the version 2 upgrade, and
      /// keeps the operation name. The search-and-pounce messages, FormLayout2 and
      /// LiveScoreAutoSend stay null.
      /// </summary>
      private void ConvertHeader(StructHeader_v4 sh4)
      {
        _structHeader = new StructHeader();
        _structHeader.Version = sh4.Version;
        _structHeader.Callsign = sh4.Callsign;
        _structHeader.GridSquare = sh4.GridSquare;
        _structHeader.Exchange = sh4.Exchange;
        _structHeader.DXCCPrefix = sh4.DXCCPrefix;
        _structHeader.WAZZone = sh4.WAZZone;
        _structHeader.ITUZone = sh4.ITUZone;
        _structHeader.State = sh4.State;
        _structHeader.Name = sh4.Name;
        _structHeader.Address1 = sh4.Address1;
        _structHeader.Address2 = sh4.Address2;
        _structHeader.Address3 = sh4.Address3;
        _structHeader.Club = sh4.Club;
        _structHeader.ContestName = sh4.ContestName;
        _structHeader.ContestCategory = sh4.ContestCategory;
        _structHeader.ContestMode = sh4.ContestMode;
        _structHeader.ContestOverlay = sh4.ContestOverlay;
        _structHeader.ContestClass = sh4.ContestClass;
        _structHeader.ContestOPName = sh4.ContestOPName;
        _structHeader.ContestPower = sh4.ContestPower;
        _structHeader.ContestOperators = sh4.ContestOperators;
        _structHeader.CWMessage1 = sh4.CWMessage1;
        _structHeader.CWMessage2 = sh4.CWMessage2;
        _structHeader.CWMessage3 = sh4.CWMessage3;
        _structHeader.CWMessage4 = sh4.CWMessage4;
        _structHeader.CWMessage5 = sh4.CWMessage5;
        _structHeader.CWMessage6 = sh4.CWMessage6;
        _structHeader.CWMessage7 = sh4.CWMessage7;
        _structHeader.CWMessageINS = sh4.CWMessageINS;
        _structHeader.CWMessagePLUS = sh4.CWMessagePLUS;
        _structHeader.FormLayout = sh4.FormLayout;
      }
      /// <summary>
      /// Lifts a version 5 or 6 header. The search-and-pounce texts stored in sh5 are not used.
      /// Slots 2 to 7 copy the matching CW messages, so a stored CWMessage3 of "$EXCHANGE" also
      /// becomes SP_CWMessage3, while slots 1, INS and PLUS get fixed texts. FormLayout2 and
      /// LiveScoreAutoSend stay null.
      /// </summary>
      private void ConvertHeader(StructHeader_v5 sh5)
      {
        _structHeader = new StructHeader();
        _structHeader.Version = sh5.Version;
        _structHeader.Callsign = sh5.Callsign;
        _structHeader.GridSquare = sh5.GridSquare;
        _structHeader.Exchange = sh5.Exchange;
        _structHeader.DXCCPrefix = sh5.DXCCPrefix;
        _structHeader.WAZZone = sh5.WAZZone;
        _structHeader.ITUZone = sh5.ITUZone;
        _structHeader.State = sh5.State;
        _structHeader.Name = sh5.Name;
        _structHeader.Address1 = sh5.Address1;
        _structHeader.Address2 = sh5.Address2;
        _structHeader.Address3 = sh5.Address3;
        _structHeader.Club = sh5.Club;
        _structHeader.ContestName = sh5.ContestName;
        _structHeader.ContestCategory = sh5.ContestCategory;
        _structHeader.ContestMode = sh5.ContestMode;
        _structHeader.ContestOverlay = sh5.ContestOverlay;
        _structHeader.ContestClass = sh5.ContestClass;
        _structHeader.ContestOPName = sh5.ContestOPName;
        _structHeader.ContestPower = sh5.ContestPower;
        _structHeader.ContestOperators = sh5.ContestOperators;
        _structHeader.CWMessage1 = sh5.CWMessage1;
        _structHeader.CWMessage2 = sh5.CWMessage2;
        _structHeader.CWMessage3 = sh5.CWMessage3;
        _structHeader.CWMessage4 = sh5.CWMessage4;
        _structHeader.CWMessage5 = sh5.CWMessage5;
        _structHeader.CWMessage6 = sh5.CWMessage6;
        _structHeader.CWMessage7 = sh5.CWMessage7;
        _structHeader.CWMessageINS = sh5.CWMessageINS;
        _structHeader.CWMessagePLUS = sh5.CWMessagePLUS;
        _structHeader.FormLayout = sh5.FormLayout;
        // Same fixed text as the constructor's default for this slot.
        _structHeader.SP_CWMessage1 = "$MYCALL";
        _structHeader.SP_CWMessage2 = sh5.CWMessage2;
        _structHeader.SP_CWMessage3 = sh5.CWMessage3;
        _structHeader.SP_CWMessage4 = sh5.CWMessage4;
        _structHeader.SP_CWMessage5 = sh5.CWMessage5;
        _structHeader.SP_CWMessage6 = sh5.CWMessage6;
        _structHeader.SP_CWMessage7 = sh5.CWMessage7;
        _structHeader.SP_CWMessageINS = "$F2";
        _structHeader.SP_CWMessagePLUS = "$CR";
      }
      /// <summary>
      /// Lifts a version 7 header, copying every slot including the stored search-and-pounce texts.
      /// This layout has no FormLayout2, so that slot gets 15 default entries, and
      /// LiveScoreAutoSend stays null.
      /// </summary>
      private void ConvertHeader(StructHeader_v7 sh7)
      {
        _structHeader = new StructHeader();
        _structHeader.Version = sh7.Version;
        _structHeader.Callsign = sh7.Callsign;
        _structHeader.GridSquare = sh7.GridSquare;
        _structHeader.Exchange = sh7.Exchange;
        _structHeader.DXCCPrefix = sh7.DXCCPrefix;
        _structHeader.WAZZone = sh7.WAZZone;
        _structHeader.ITUZone = sh7.ITUZone;
        _structHeader.State = sh7.State;
        _structHeader.Name = sh7.Name;
        _structHeader.Address1 = sh7.Address1;
        _structHeader.Address2 = sh7.Address2;
        _structHeader.Address3 = sh7.Address3;
        _structHeader.Club = sh7.Club;
        _structHeader.ContestName = sh7.ContestName;
        _structHeader.ContestCategory = sh7.ContestCategory;
        _structHeader.ContestMode = sh7.ContestMode;
        _structHeader.ContestOverlay = sh7.ContestOverlay;
        _structHeader.ContestClass = sh7.ContestClass;
        _structHeader.ContestOPName = sh7.ContestOPName;
        _structHeader.ContestPower = sh7.ContestPower;
        _structHeader.ContestOperators = sh7.ContestOperators;
        _structHeader.CWMessage1 = sh7.CWMessage1;
        _structHeader.CWMessage2 = sh7.CWMessage2;
        _structHeader.CWMessage3 = sh7.CWMessage3;
        _structHeader.CWMessage4 = sh7.CWMessage4;
        _structHeader.CWMessage5 = sh7.CWMessage5;
        _structHeader.CWMessage6 = sh7.CWMessage6;
        _structHeader.CWMessage7 = sh7.CWMessage7;
        _structHeader.CWMessageINS = sh7.CWMessageINS;
        _structHeader.CWMessagePLUS = sh7.CWMessagePLUS;
        _structHeader.FormLayout = sh7.FormLayout;

        _structHeader.SP_CWMessage1 = sh7.SP_CWMessage1;
        _structHeader.SP_CWMessage2 = sh7.SP_CWMessage2;
        _structHeader.SP_CWMessage3 = sh7.SP_CWMessage3;
        _structHeader.SP_CWMessage4 = sh7.SP_CWMessage4;
        _structHeader.SP_CWMessage5 = sh7.SP_CWMessage5;
        _structHeader.SP_CWMessage6 = sh7.SP_CWMessage6;
        _structHeader.SP_CWMessage7 = sh7.SP_CWMessage7;
        _structHeader.SP_CWMessageINS = sh7.SP_CWMessageINS;
        _structHeader.SP_CWMessagePLUS = sh7.SP_CWMessagePLUS;
        // Sized to match the 15 elements that FormLayout2 declares.
        _structHeader.FormLayout2 = new StructFormLayout[15];
      }
      /// <summary>
      /// Lifts a version 8 or 9 header, copying every slot except two. FormLayout2 is replaced with
      /// 15 default entries even though sh9 carries one, and LiveScoreAutoSend, which this layout
      /// lacks, is set explicitly.
      /// </summary>
      private void ConvertHeader(StructHeader_v9 sh9)
      {
        _structHeader = new StructHeader();
        _structHeader.Version = sh9.Version;
        _structHeader.Callsign = sh9.Callsign;
        _structHeader.GridSquare = sh9.GridSquare;
        _structHeader.Exchange = sh9.Exchange;
        _structHeader.DXCCPrefix = sh9.DXCCPrefix;
        _structHeader.WAZZone = sh9.WAZZone;
        _structHeader.ITUZone = sh9.ITUZone;
        _structHeader.State = sh9.State;
        _structHeader.Name = sh9.Name;
        _structHeader.Address1 = sh9.Address1;
        _structHeader.Address2 = sh9.Address2;
        _structHeader.Address3 = sh9.Address3;
        _structHeader.Club = sh9.Club;
        _structHeader.ContestName = sh9.ContestName;
        _structHeader.ContestCategory = sh9.ContestCategory;
        _structHeader.ContestMode = sh9.ContestMode;
        _structHeader.ContestOverlay = sh9.ContestOverlay;
        _structHeader.ContestClass = sh9.ContestClass;
        _structHeader.ContestOPName = sh9.ContestOPName;
        _structHeader.ContestPower = sh9.ContestPower;
        _structHeader.ContestOperators = sh9.ContestOperators;
        _structHeader.CWMessage1 = sh9.CWMessage1;
        _structHeader.CWMessage2 = sh9.CWMessage2;
        _structHeader.CWMessage3 = sh9.CWMessage3;
        _structHeader.CWMessage4 = sh9.CWMessage4;
        _structHeader.CWMessage5 = sh9.CWMessage5;
        _structHeader.CWMessage6 = sh9.CWMessage6;
        _structHeader.CWMessage7 = sh9.CWMessage7;
        _structHeader.CWMessageINS = sh9.CWMessageINS;
        _structHeader.CWMessagePLUS = sh9.CWMessagePLUS;
        _structHeader.FormLayout = sh9.FormLayout;

        _structHeader.SP_CWMessage1 = sh9.SP_CWMessage1;
        _structHeader.SP_CWMessage2 = sh9.SP_CWMessage2;
        _structHeader.SP_CWMessage3 = sh9.SP_CWMessage3;
        _structHeader.SP_CWMessage4 = sh9.SP_CWMessage4;
        _structHeader.SP_CWMessage5 = sh9.SP_CWMessage5;
        _structHeader.SP_CWMessage6 = sh9.SP_CWMessage6;
        _structHeader.SP_CWMessage7 = sh9.SP_CWMessage7;
        _structHeader.SP_CWMessageINS = sh9.SP_CWMessageINS;
        _structHeader.SP_CWMessagePLUS = sh9.SP_CWMessagePLUS;
        _structHeader.FormLayout2 = new StructFormLayout[15];
        // The only ConvertHeader overload that gives this slot a value; the older conversions
        // leave it null.
        _structHeader.LiveScoreAutoSend = "0";
      }
      /// <summary>
      /// Copies _structHeader back into the public fields, the reverse of CreateStruct with the
      /// same two renamed slots. It runs after every read, so any slot a conversion left null
      /// becomes null here. FormLayout and FormLayout2 are not copied into FormLayoutList, and
      /// fields with no slot keep their previous values.
      /// </summary>
      private void GetValuesFromStruct()
      {
        Version = _structHeader.Version;
        Callsign = _structHeader.Callsign;
        GridSquare = _structHeader.GridSquare;
        Exchange = _structHeader.Exchange;
        DXCCPrefix = _structHeader.DXCCPrefix;
        CQZone = _structHeader.WAZZone;
        ITUZone = _structHeader.ITUZone;
        State = _structHeader.State;
        Name = _structHeader.Name;
        Address1 = _structHeader.Address1;
        Address2 = _structHeader.Address2;
        AddressCountry = _structHeader.Address3;
        Club = _structHeader.Club;
        ContestName = _structHeader.ContestName;
        ContestCategory = _structHeader.ContestCategory;
        ContestMode = _structHeader.ContestMode;
        ContestOverlay = _structHeader.ContestOverlay;
        ContestClass = _structHeader.ContestClass;
        ContestOPName = _structHeader.ContestOPName;
        ContestPower = _structHeader.ContestPower;
        ContestOperators = _structHeader.ContestOperators;
        CWMessage1 = _structHeader.CWMessage1;
        CWMessage2 = _structHeader.CWMessage2;
        CWMessage3 = _structHeader.CWMessage3;
        CWMessage4 = _structHeader.CWMessage4;
        CWMessage5 = _structHeader.CWMessage5;
        CWMessage6 = _structHeader.CWMessage6;
        CWMessage7 = _structHeader.CWMessage7;
        CWMessageINS = _structHeader.CWMessageINS;
        CWMessagePLUS = _structHeader.CWMessagePLUS;
        SP_CWMessage1 = _structHeader.SP_CWMessage1;
        SP_CWMessage2 = _structHeader.SP_CWMessage2;
        SP_CWMessage3 = _structHeader.SP_CWMessage3;
        SP_CWMessage4 = _structHeader.SP_CWMessage4;
        SP_CWMessage5 = _structHeader.SP_CWMessage5;
        SP_CWMessage6 = _structHeader.SP_CWMessage6;
        SP_CWMessage7 = _structHeader.SP_CWMessage7;
        SP_CWMessageINS = _structHeader.SP_CWMessageINS;
        SP_CWMessagePLUS = _structHeader.SP_CWMessagePLUS;
        LiveScoreAutoSend = _structHeader.LiveScoreAutoSend;
      }

      /// <summary>
      /// Reads a buffer as the current layout without any version check. PtrToStructure reads as
      /// many bytes as StructHeader marshals to, so the buffer must be at least that long.
      /// </summary>
      public void GetHeaderFromStructure(byte[] buffer)
        {
            try
            {
                // Pinned only while the bytes are copied out. Strings and arrays in the result are
                // new managed objects, so the handle can be freed before GetValuesFromStruct runs.
                GCHandle h = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                _structHeader = (StructHeader)Marshal.PtrToStructure(h.AddrOfPinnedObject(),
                                                                                        typeof(StructHeader));
                h.Free();
                GetValuesFromStruct();
                return;
            }
            catch (Exception Except)
            {
                throw Except;
            }
        }
      /// <summary>
      /// Reads a buffer in the layout named by _version and brings it to the current layout. Each
      /// listed case marshals into the matching old struct and hands it to a ConvertHeader
      /// overload, which rebuilds _structHeader. The default case, reached by "10", by null and by
      /// any unlisted string, reads StructHeader directly. Strings are matched exactly, so "05" or
      /// " 5" fall to the default. Example: "6" reads StructHeader_v5 and derives the
      /// search-and-pounce texts from the CW messages.
      /// </summary>
      public void GetHeaderFromStructure(byte[] buffer, string _version)
      {
        try
        {
          GCHandle h = GCHandle.Alloc(buffer, GCHandleType.Pinned);
          switch (_version)
          {
            // Pairs of version strings share one layout (1 and 2, 3 and 4, 5 and 6, 8 and 9); 7
            // has its own.
            case "1":
            case "2":
              StructHeader_v2 _structHeader_v2 = (StructHeader_v2)Marshal.PtrToStructure(h.AddrOfPinnedObject(),
                                                                                            typeof(StructHeader_v2));
              ConvertHeader(_structHeader_v2);
              break;
            case "3":
            case "4":
              StructHeader_v4 _structHeader_v4 = (StructHeader_v4)Marshal.PtrToStructure(h.AddrOfPinnedObject(),
                                                  typeof(StructHeader_v4));
              ConvertHeader(_structHeader_v4);
              break;
            case "5":
            case "6":
              StructHeader_v5 _structHeader_v5 = (StructHeader_v5)Marshal.PtrToStructure(h.AddrOfPinnedObject(),
                                                  typeof(StructHeader_v5));
              ConvertHeader(_structHeader_v5);
              break;
            case "7":
              StructHeader_v7 _structHeader_v7 = (StructHeader_v7)Marshal.PtrToStructure(h.AddrOfPinnedObject(),
                                                  typeof(StructHeader_v7));
              ConvertHeader(_structHeader_v7);
              break;
            case "8":
            case "9":
              StructHeader_v9 _structHeader_v9 = (StructHeader_v9)Marshal.PtrToStructure(h.AddrOfPinnedObject(),
                                                  typeof(StructHeader_v9));
              ConvertHeader(_structHeader_v9);
              break;
            default:
              // No conversion: the bytes are taken as the current layout, as in the one-argument
              // overload.
              _structHeader = (StructHeader)Marshal.PtrToStructure(h.AddrOfPinnedObject(),
                                                  typeof(StructHeader));
              break;
          }

          // Freed only after the switch, because every case reads through the same pinned address.
          h.Free();
          // Runs for every case, so old and current layouts end up in the same public fields.
          GetValuesFromStruct();
          return;
        }
        catch (Exception Except)
        {
          throw Except;
        }
      }
      /// <summary>
      /// Returns the stored text for pkey, or an empty string when the key is absent. The lookup
      /// goes through the dictionary's default string comparer, so keys are case-sensitive.
      /// </summary>
      public string GetCustomParameter(string pkey)
      {
        if (!CustomParameters.Keys.Contains(pkey))
          return string.Empty;

        return CustomParameters[pkey];
      }
      /// <summary>
      /// Same lookup as the one-argument form, but the caller chooses the result for a missing key;
      /// a key that exists is returned exactly as stored.
      /// </summary>
      public string GetCustomParameter(string pkey, string pdefault)
      {
        if (!CustomParameters.Keys.Contains(pkey))
          return pdefault;

        return CustomParameters[pkey];
      }
      /// <summary>
      /// Returns the stored text parsed as an int, or pdefault when the key is absent or the text
      /// does not parse. For example, "42" gives 42, while "4.2", "abc" or "3000000000", which is
      /// beyond Int32, each give pdefault.
      /// </summary>
      public int GetCustomParameter(string pkey, int pdefault)
      {
        // Only receives the out value; it is returned only when TryParse succeeds.
        int result = 0;
        if (CustomParameters.Keys.Contains(pkey) && int.TryParse(CustomParameters[pkey], out result))
          return result;
        else
          return pdefault;
      }
      /// <summary>
      /// Only the exact text "1" reads as true; any other stored text, such as "0", "true" or
      /// "True", gives false even when pdefault is true. pdefault is used only when the key is
      /// missing.
      /// </summary>
      public bool GetCustomParameter(string pkey, bool pdefault)
      {
        if (!CustomParameters.Keys.Contains(pkey))
          return pdefault;

        return (CustomParameters[pkey] == "1");
      }
      /// <summary>
      /// Inserts or overwrites pkey with pvalue. Add is reached only for a key not yet present, so
      /// it cannot meet a duplicate.
      /// </summary>
      public void SetCustomParameter(string pkey, string pvalue)
      {
        if (CustomParameters.Keys.Contains(pkey))
          CustomParameters[pkey] = pvalue;
        else
          CustomParameters.Add(pkey, pvalue);
      }
      /// <summary>
      /// Stores true as "1" and false as "0", the encoding the bool GetCustomParameter reads back.
      /// </summary>
      public void SetCustomParameter(string pkey, bool pvalue)
      {
        if (CustomParameters.Keys.Contains(pkey))
          CustomParameters[pkey] = pvalue ? "1" : "0";
        else
          CustomParameters.Add(pkey, pvalue ? "1" : "0");
      }
      /// <summary>
      /// Stores the decimal text from ToString, which the int GetCustomParameter parses back; for
      /// example, 250 is kept as "250".
      /// </summary>
      public void SetCustomParameter(string pkey, int pvalue)
      {
        if (CustomParameters.Keys.Contains(pkey))
          CustomParameters[pkey] = pvalue.ToString();
        else
          CustomParameters.Add(pkey, pvalue.ToString());
      }

      /// <summary>
      /// Free-form key and value settings. Nothing in this class marshals them: CreateStruct and
      /// StructToByteArray leave them out of the binary header, and a header read does not clear
      /// them.
      /// </summary>
      public Dictionary<string, string> CustomParameters = new Dictionary<string, string>();
    }
}
