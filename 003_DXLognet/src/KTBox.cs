/*
 * Two TextBox subclasses for keyboard-driven entry. KTBox filters typed characters by per-field
 * flags, places the caret on entry from regex rules, a one-shot position, a stored position or
 * name-based defaults, and turns many key combinations into command strings and focus-move
 * requests raised through its events. Its caret state survives focus changes: OnLostFocus stores
 * the caret, SetCaretPosition and SetupRcvd prime it, and DoEnter, run from OnEnter before
 * GotFocus, applies and resets it. A clear-field flag set by Focus(true) links the pieces:
 * painting underlines text past ClearOffset, the first typed letter or digit raises
 * INITIALIZE_ROW_SPECIAL, and caret-editing keys drop it. KTNormalBox only filters characters for
 * numeric or letter-and-digit input.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Linq;
using System.Text.RegularExpressions;

namespace DXLog.net
{
    /// <summary>
    /// A TextBox derived class KTBox.
    /// </summary>
    public class KTBox : TextBox
    {
        /// <summary>
        /// Raised with this control's name, a direction of "+" or "-", and the move type "SPACE";
        /// fired by Space in the Shift layer and by the '&gt;' and '&lt;' characters.
        /// </summary>
        public event FocusRequestCB FocusMoveRequested;
        /// <summary>
        /// Raised at the end of OnGotFocus with this control's name.
        /// </summary>
        public event FocusActivatedCB FocusActivated;
        /// <summary>
        /// Carries a command string plus the parent's name and this control's name.
        /// </summary>
        public event KeyCommand KeyCommandEvent;

        /// <summary>
        /// Selects the numeric filters in OnKeyPress; combined with CWCutNumbersAllowed or
        /// Is3rdLetterAllowed it picks which of three character sets is accepted.
        /// </summary>
        private bool _numericOnly = false;
        /// <summary>
        /// When true together with NumericOnly, OnKeyPress also accepts '?' and the letters A, N,
        /// D, O, T, E and U in either case.
        /// </summary>
        public bool CWCutNumbersAllowed
        {
            get { return _cwCutNumbersAllowed; }
            set { _cwCutNumbersAllowed = value; }
        }

        public bool NumericOnly
        {
            get { return _numericOnly; }
            set { _numericOnly = value; }
        }

        /// <summary>
        /// Enables the alternate Shift layer in OnKeyDown, where shifted letters, digits and a few
        /// other keys are appended or turned into commands instead of being typed as shifted
        /// characters.
        /// </summary>
        private bool _shiftSecondary = false;
        /// <summary>
        /// Lets '.' through the general filter in OnKeyPress; the two numeric-only filters never
        /// accept it.
        /// </summary>
        private bool _isDotAllowed = false;
        /// <summary>
        /// With NumericOnly, switches OnKeyPress to the general filter and limits its letters, '/'
        /// and '?' to the entries of List3rdLetters.
        /// </summary>
        private bool _is3rdLetterAllowed = false;
        private bool _cwCutNumbersAllowed = false;
        private bool _isSlashAllowed = false;
        /// <summary>
        /// When set, each accepted non-backspace character first selects one character at the
        /// caret, so it replaces instead of inserting.
        /// </summary>
        private bool _overWriteMode = false;

        /// <summary>
        /// Set by Focus(bool). While true, DoEnter may force a fixed caret for some fields,
        /// painting underlines text past ClearOffset, and the first plain letter or digit raises
        /// INITIALIZE_ROW_SPECIAL. Caret-moving and editing keys clear it.
        /// </summary>
        private bool _clearField = false;
        /// <summary>
        /// Character index that splits the field for Ctrl+Delete and Ctrl+K and for the paint
        /// underline; zero unless set.
        /// </summary>
        private int _clearOffset = 0;

        /// <summary>
        /// For a control named txtRcvd, decides whether DoEnter starts the caret at index 4 (true)
        /// or 0.
        /// </summary>
        public bool RSTvisible = true;

        /// <summary>
        /// When true, painting draws an outline box where the caret would be, so the field looks
        /// active without focus; OnGotFocus resets it.
        /// </summary>
        public bool FakeFocus = false;

        public bool IsDotAllowed
        {
            get { return _isDotAllowed; }
            set { _isDotAllowed = value; }
        }
        public bool Is3rdLetterAllowed
        { 
            get { return _is3rdLetterAllowed; }
            set { _is3rdLetterAllowed = value; }
        }

        /// <summary>
        /// Upper-case single-character strings accepted when NumericOnly and Is3rdLetterAllowed are
        /// both on; each typed key is uppercased before the lookup.
        /// </summary>
        public string[] List3rdLetters = null;
        /// <summary>
        /// Entries of the form pattern=index. When non-null, DoEnter uses only these: the caret
        /// goes to the index of the first entry whose regex matches Text, or to the end if none
        /// match.
        /// </summary>
        public string[] RGXSelPosCheck = null;

        public bool OverWriteMode
        { 
            get { return _overWriteMode; }
            set { _overWriteMode = value; }
        }

        public bool IsSlashAllowed
        {
            get { return _isSlashAllowed; }
            set { _isSlashAllowed = value; }
        }

        /// <summary>
        /// One-shot caret target set by SetCaretPosition or taken from a '?' in the text; DoEnter
        /// and SetupRcvd consume it and set it back to -1.
        /// </summary>
        private int _newCaretPosition = -1;

        public bool ShiftSecondary
        {
            get { return _shiftSecondary; }
            set { _shiftSecondary = value; }
        }
        
        /// <summary>
        /// Caret saved by OnLostFocus, by backspace in the Shift layer and by SetupRcvd; -1 means
        /// nothing is stored. Read by DoEnter and by fake-focus painting.
        /// </summary>
        private int _lastCaretPosition = -1;

        /// <summary>
        /// Lets callers read or replace the position DoEnter restores; -1 means none.
        /// </summary>
        public int LastCaretPosition
        {
            get
            {
                return this._lastCaretPosition;
            }
            set
            {
                this._lastCaretPosition = value;
            }
        }

        

        public int ClearOffset
        {
            get
            {
                return _clearOffset;
            }
            set
            {
                _clearOffset = value;
            }
        }

        /// <summary>
        /// Win32 message identifiers: the mouse-button messages are filtered in WndProc, paint is
        /// extended there, and the two key-down messages are intercepted in PreProcessMessage.
        /// </summary>
        const int WM_LBUTTONDOWN = 0x201;
        const int WM_LBUTTONUP = 0x202;
        const int WM_LBUTTONDBLCLK = 0x203;
        const int WM_RBUTTONDOWN = 0x204;
        const int WM_RBUTTONUP = 0x205;
        const int WM_KEYDOWN = 0x100;
        const int WM_SYSKEYDOWN = 0x104;
        const int WM_PAINT = 0x000F;

        /// <summary>
        /// Native calls used to forward right-button messages to the parent and to create, show and
        /// remove the custom caret.
        /// </summary>
        [DllImport("user32.dll")]
        static extern IntPtr PostMessage(IntPtr hWnd, int msg, IntPtr wp, IntPtr lp);

        [DllImport("user32.dll")]
        static extern bool CreateCaret(IntPtr hWnd, IntPtr hBitmap, int nWidth, int nHeight);

        [DllImport("user32.dll")]
        static extern bool ShowCaret(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern bool SetCaretBlinkTime(int mSec);

        [DllImport("user32.dll")]
        static extern bool DestroyCaret();

        /// <summary>
        /// Callback shapes for the three events: focus-move requests, focus gained and named key
        /// commands.
        /// </summary>
        public delegate void FocusRequestCB(string ctrlName, string direction, string moveType);
        public delegate void FocusActivatedCB(string ctrlName);
        public delegate void KeyCommand(string command, string ucName, string ctrlName);


        /// <summary>
        /// Initializes a new instance of the <see cref="KTBox"/> class.
        /// </summary>
        public KTBox()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="KTBox"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public KTBox(System.ComponentModel.IContainer container)
        {
            // Adding the control to the container ties its disposal to the container's.
            container.Add(this);

            this.InitializeComponent();
        }
        /// <summary>
        /// Raises the <see cref="E:Enter"/> event and positions the caret.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected override void OnEnter(EventArgs e)
        {
            // Base raises Enter before DoEnter moves the caret. Enter arrives before GotFocus, and
            // OnGotFocus keeps the position chosen here.
            base.OnEnter(e);
            DoEnter();
        }

        /// <summary>
        /// The flag is stored before focusing because focusing can run OnEnter and DoEnter, which
        /// read it to choose the caret for txtRcvd and txtRecInfo fields.
        /// </summary>
        public void Focus(bool clearField)
        {
            _clearField = clearField;

            base.Focus();
        }

        /// <summary>
        /// Picks the caret on entry, in this priority: the regex rule list if set; else the first
        /// '?' or a one-shot position; else a stored position, overridden for cleared txtRcvd and
        /// txtRecInfo fields; else name-based defaults. Positions past the text are clamped to its
        /// end. Example: Text "5?9" puts the caret at 1 whatever was stored.
        /// </summary>
        public void DoEnter()
        {
            int intTmp = 0;

            if (RGXSelPosCheck==null) 
            {
                // A '?' placeholder overrides any pending one-shot position.
                if (this.Text.Contains("?"))
                {
                    intTmp = this.Text.IndexOf("?");
                    _newCaretPosition = intTmp;
                }
                
                if (_newCaretPosition != -1)
                {
                    if (_newCaretPosition < this.Text.Length)
                    {
                        this.Select(_newCaretPosition, 0);
                    }
                    else
                    {
                        this.Select(this.Text.Length, 0);
                    }

                    // Both positions are spent here, so the next entry without '?' uses defaults
                    // unless a position is stored again, for example by OnLostFocus.
                    _newCaretPosition = -1;
                    _lastCaretPosition = -1;
                }
                else
                {
                    if (_lastCaretPosition > -1)
                    {
                        // A cleared txtRcvd ignores the stored caret and starts at index 4 when
                        // RSTvisible, else at 0; a cleared txtRecInfo field starts at 0.
                        if (_clearField && this.Name == "txtRcvd")
                        {
                            this.Select(RSTvisible ? 4 : 0, 0);
                        }
                        else if (_clearField && this.Name.StartsWith("txtRecInfo"))
                        {
                            this.Select(0, 0);
                        }
                        else
                        {
                            if (_lastCaretPosition < this.Text.Length)
                            {
                                this.Select(_lastCaretPosition, 0);
                            }
                            else
                            {
                                this.Select(this.Text.Length, 0);
                            }
                        }
                    }
                    else
                    {
                        // Nothing stored: a txtRcvd with RSTvisible starts at index 4, or at the
                        // end when the text has four characters or fewer; "59" gives 2.
                        if (this.Name == "txtRcvd" && RSTvisible)
                        {
                            this.Select(this.Text.Length <= 4 ? this.Text.Length : 4, 0);
                        }
                        else
                        {
                            // txtRcvd without RSTvisible and any txtRecInfo field start at the
                            // beginning.
                            if (this.Name == "txtRcvd" || this.Name.StartsWith("txtRecInfo"))
                            {
                                this.Select(0, 0);
                            }
                            else
                            {
                                // Reached only while _lastCaretPosition is -1, so every other
                                // control starts at the end of its text.
                                if (_lastCaretPosition > -1 && _lastCaretPosition < this.Text.Length)
                                {
                                    this.Select(_lastCaretPosition, 0);
                                }
                                else
                                {
                                    this.Select(this.Text.Length, 0);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Entries are tried in order and those without '=' are skipped. The part before
                // the first '=' is the regex, the part after it the caret index.
                foreach(string posTxt in RGXSelPosCheck)
                {
                    if (posTxt.Contains("="))
                    {
                        string[] posItem = posTxt.Split('=');

                        // A new Regex is built from the pattern on each check; an invalid pattern
                        // makes the constructor throw here.
                        if (new Regex(posItem[0]).IsMatch(this.Text))
                        {
                            // A non-numeric index leaves intTmp at 0, which puts the caret at the
                            // start. Example: entry "^5=1" with Text "59" puts the caret at 1.
                            int.TryParse(posItem[1], out intTmp);

                            this.Select(intTmp, 0);
                            
                            return;
                        }
                    }
                }

                this.Select(this.Text.Length, 0); // default
            }
        }

        /// <summary>
        /// Fills _lastCaretPosition without moving the caret, so a later DoEnter restores it. The
        /// first '?' or a pending one-shot position (clamped to the text length) wins; otherwise an
        /// unset position becomes 4 or 0 by rstVisible. Example: rstVisible true, no '?', nothing
        /// stored gives 4. A position already stored is kept.
        /// </summary>
        public void SetupRcvd(bool rstVisible)
        {
            if (this.Text.Contains("?"))
            {
                _newCaretPosition = this.Text.IndexOf("?");
            }

            if (_newCaretPosition != -1)
            {
                if (_newCaretPosition < this.Text.Length)
                {
                    _lastCaretPosition = _newCaretPosition;
                }
                else
                {
                    _lastCaretPosition = this.Text.Length;
                }

                _newCaretPosition = -1;
            }
            else
            {
                if (_lastCaretPosition == -1)
                {
                    _lastCaretPosition = ((rstVisible) ? 4 : 0);
                }
            }
        }

        /// <summary>
        /// Dispatches keys by modifier set. With ShiftSecondary on, Shift-layer blocks can run
        /// first; then one of the Shift, Ctrl, Alt, unmodified or remaining branches runs. Setting
        /// SuppressKeyPress also marks the event handled, which keeps the character out of
        /// OnKeyPress and the key away from default text-box handling.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Shift combined with Alt or Ctrl: these commands fire here and control continues;
            // with two modifiers held none of the later specific branches match, so the final else
            // still passes the key to the base.
            if (_shiftSecondary && e.Shift)
            {
                switch (e.KeyCode)
                {
                    case Keys.W:
                        if (e.Alt && !e.Control)
                        {
                            if (KeyCommandEvent != null)
                            {
                                KeyCommandEvent("INITIALIZE_ROW_RETRIEVE", this.Parent.Name, this.Name);
                            }
                        }
                        break;
                    case Keys.Return:
                        if (!e.Alt && e.Control)
                        {
                            e.SuppressKeyPress = true;
                            if (KeyCommandEvent != null)
                            {
                                KeyCommandEvent("ADD_BANDMAP", this.Parent.Name, this.Name);
                            }
                        }
                        break;
                    case Keys.Add:
                    case Keys.Oemplus:
                        if (!e.Alt && e.Control)
                        {
                            e.SuppressKeyPress = true;
                            if (KeyCommandEvent != null)
                            {
                                KeyCommandEvent("SAVE_QSO_CTRL", this.Parent.Name, this.Name);
                            }
                        }
                        break;
                }
            }

            // Shift-only keys in this list are not typed as shifted characters: the handler edits
            // Text itself and returns without calling the base, so no KeyDown event is raised for
            // them.
            if (_shiftSecondary && e.Shift && !e.Alt && !e.Control)
            {
                switch (e.KeyCode)
                {
                    case Keys.Back:
                    case Keys.Return:
                    case Keys.Space:
                    case Keys.D0:
                    case Keys.D1:
                    case Keys.D2:
                    case Keys.D3:
                    case Keys.D4:
                    case Keys.D5:
                    case Keys.D6:
                    case Keys.D7:
                    case Keys.D8:
                    case Keys.D9:
                    case Keys.A:
                    case Keys.B:
                    case Keys.C:
                    case Keys.D:
                    case Keys.E:
                    case Keys.F:
                    case Keys.G:
                    case Keys.H:
                    case Keys.I:
                    case Keys.J:
                    case Keys.K:
                    case Keys.L:
                    case Keys.M:
                    case Keys.N:
                    case Keys.O:
                    case Keys.P:
                    case Keys.Q:
                    case Keys.R:
                    case Keys.S:
                    case Keys.T:
                    case Keys.U:
                    case Keys.V:
                    case Keys.W:
                    case Keys.X:
                    case Keys.Y:
                    case Keys.Z:
                    case Keys.NumPad0:
                    case Keys.NumPad1:
                    case Keys.NumPad2:
                    case Keys.NumPad3:
                    case Keys.NumPad4:
                    case Keys.NumPad5:
                    case Keys.NumPad6:
                    case Keys.NumPad7:
                    case Keys.NumPad8:
                    case Keys.NumPad9:
                    case Keys.Divide:
                    case Keys.F11:
                        
                        if (_shiftSecondary)
                        {
                            e.SuppressKeyPress = true;

                            switch (e.KeyCode)
                            {
                                // Removes the last character whatever the caret position, moves
                                // the caret to the end and stores it. Example: "DL1A" becomes
                                // "DL1".
                                case Keys.Back:
                                    if (this.Text.Length > 0)
                                    {
                                        this.Text = this.Text.Substring(0, this.Text.Length - 1);
                                        this.Select(this.TextLength, 0);

                                        _lastCaretPosition = this.SelectionStart;
                                    }
                                    break;
                                case Keys.Return:
                                    if (KeyCommandEvent != null)
                                    {
                                        KeyCommandEvent("SAVE_QSO", this.Parent.Name, this.Name);
                                    }
                                    break;
                                // Space requests a call check first and then a forward focus move.
                                case Keys.Space:
                                    if (KeyCommandEvent != null)
                                    {
                                        KeyCommandEvent("CHECK_CALL", this.Parent.Name, this.Name);
                                    }
                                    if (FocusMoveRequested != null)
                                    {
                                        FocusMoveRequested(this.Name, "+", "SPACE");
                                    }
                                    break;
                                case Keys.F11:
                                    if (KeyCommandEvent != null)
                                    {
                                        KeyCommandEvent("INITIALIZE_ROW_RETRIEVE", this.Parent.Name, this.Name);
                                    }
                                    break;
                                default:
                                    // At MaxLength the key is dropped; SuppressKeyPress is already
                                    // set, so nothing is typed.
                                    if (this.Text.Length >= this.MaxLength) return;

                                    // The KeysConverter text of the key code is appended at the
                                    // end of the text, not at the caret, and the caret then goes
                                    // to the end.
                                    System.Windows.Forms.KeysConverter kCov = new System.Windows.Forms.KeysConverter();
                                    string convChar = kCov.ConvertToString(e.KeyCode);

                                    this.Text += convChar;
                                    this.Select(this.TextLength, 0);
                                    break;
                            }

                            return;
                        }
                        break;
                }
            }

            // Shift alone: the navigation keys are swallowed so they cannot extend a selection;
            // other shifted keys go to the base.
            if (e.Shift && !e.Control && !e.Alt)
            {
                switch (e.KeyCode)
                {
                    case Keys.End:
                    case Keys.Home:
                    case Keys.Left:
                    case Keys.Up:
                    case Keys.Right:
                    case Keys.Down:
                        {
                            e.SuppressKeyPress = true;
                        }
                        return;
                }
                base.OnKeyDown(e);
            }
            else if (e.Control && !e.Shift && !e.Alt)
            {
                switch (e.KeyCode)
                {
                    case Keys.F1:
                        // Ctrl alone: F1 and F2 raise mode commands, the paging, Home and End keys
                        // raise scroll commands, and Return raises ADD_BANDMAP, the same command
                        // as Ctrl+Shift+Return in the Shift layer.
                        KeyCommandEvent.Invoke("MODE_DOWN", this.Parent.Name, this.Name);
                        e.SuppressKeyPress = true;

                        break;
                    case Keys.F2:
                        KeyCommandEvent.Invoke("MODE_UP", this.Parent.Name, this.Name);
                        e.SuppressKeyPress = true;

                        break;
                    case Keys.Next:
                        KeyCommandEvent.Invoke("SCROLL_PAGE_DOWN_CTRL", this.Parent.Name, this.Name);
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.Prior:
                        KeyCommandEvent.Invoke("SCROLL_PAGE_UP_CTRL", this.Parent.Name, this.Name);
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.Home:
                        KeyCommandEvent.Invoke("SCROLL_TO_TOP", this.Parent.Name, this.Name);
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.End:
                        KeyCommandEvent.Invoke("SCROLL_TO_END", this.Parent.Name, this.Name);
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.Return:
                        KeyCommandEvent.Invoke("ADD_BANDMAP", this.Parent.Name, this.Name);
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.Delete:
                    case Keys.K:
                        // Clears from the caret. At or past ClearOffset the text is cut at the
                        // caret; before it, the span from caret to ClearOffset becomes spaces and
                        // the rest is kept. Example: Text "599 14", ClearOffset 4: caret 1 gives
                        // "5   14", caret 5 gives "599 1". The caret index stays the same.
                        int pos = this.SelectionStart;

                        if (_clearOffset <= pos)
                        {
                            if (this.Text.Length > 0)
                                this.Text = this.Text.Substring(0, this.SelectionStart);
                        }
                        else
                        {
                            // Four spaces pad the prefix out to ClearOffset, which covers a caret
                            // up to four characters before ClearOffset.
                            string newText = (this.Text.Substring(0, pos) + "    ").Substring(0, _clearOffset);
                            
                            if (this.Text.Length > _clearOffset)
                            {
                                newText += this.Text.Substring(_clearOffset);
                            }

                            this.Text = newText;
                        }

                        this.Select(pos, 0);
                        e.SuppressKeyPress = true;
                        _clearField = false;
                        break;
                    // Ctrl+B and Ctrl+F move the caret one character back or forward, stopping at
                    // the ends; like the other editing keys they end the clear-field state.
                    case Keys.B:
                        e.SuppressKeyPress = true;
                        
                        if (this.SelectionStart > 0)
                        this.Select(this.SelectionStart - 1, 0);
                        _clearField = false;
                        break;
                    case Keys.F:
                        e.SuppressKeyPress = true;
                        
                        if (this.SelectionStart < this.Text.Length)
                        this.Select(this.SelectionStart + 1, 0);
                        _clearField = false;
                        break;
                    // Ctrl+D deletes the character after the caret and keeps the caret index; at
                    // the end of the text it only clears the flag.
                    case Keys.D:
                        e.SuppressKeyPress = true;
                        
                        if (this.SelectionStart < this.Text.Length)
                        {
                            int cSelStart = this.SelectionStart;
                            string sNew = this.Text.Substring(0, cSelStart) + this.Text.Substring(cSelStart + 1);
                            this.Text = sNew;
                            this.Select(cSelStart, 0);
                        }

                        _clearField = false;
                        break;
                    // Ctrl+W raises the row command without touching the clear flag.
                    case Keys.W:
                        e.SuppressKeyPress = true;
                        KeyCommandEvent.Invoke("INITIALIZE_ROW_SPECIAL", this.Parent.Name, this.Name);
                        break;
                    // Ctrl+A and Ctrl+E move the caret to the start and end of the text.
                    case Keys.A:
                        this.Select(0, 0);
                        e.SuppressKeyPress = true;
                        _clearField = false;
                        break;
                    case Keys.E:
                        this.Select(this.Text.Length, 0);
                        e.SuppressKeyPress = true;
                        _clearField = false;
                        break;
                    default:
                        base.OnKeyDown(e);
                        break;
                }
            }
            else if (e.Alt && !e.Control && !e.Shift)
            {
                // Alt alone: W, F1 and F2 become row-retrieve and band commands; other Alt keys go
                // to the base.
                switch (e.KeyCode)
                {
                    case Keys.W:
                        KeyCommandEvent.Invoke("INITIALIZE_ROW_RETRIEVE", this.Parent.Name, this.Name);
                        e.SuppressKeyPress = true;
                        break;
                    case Keys.F1:
                        KeyCommandEvent.Invoke("BAND_DOWN", this.Parent.Name, this.Name);
                        e.SuppressKeyPress = true;

                        break;
                    case Keys.F2:
                        KeyCommandEvent.Invoke("BAND_UP", this.Parent.Name, this.Name);
                        e.SuppressKeyPress = true;

                        break;
                    default:
                        base.OnKeyDown(e);
                        break;
                }
            }
            else if (!e.Control && !e.Shift && !e.Alt)
            {
                // Unmodified arrows, paging keys and Return become commands and return before the
                // base call, so the text box never handles them.
                switch (e.KeyCode)
                {
                    case Keys.Down:
                        KeyCommandEvent.Invoke("SCROLL_DOWN", this.Parent.Name, this.Name);
                        e.SuppressKeyPress = true;
                        return;
                    case Keys.Up:
                        KeyCommandEvent.Invoke("SCROLL_UP", this.Parent.Name, this.Name);
                        e.SuppressKeyPress = true;
                        return;
                    case Keys.Prior:
                        KeyCommandEvent.Invoke("SCROLL_PAGE_UP", this.Parent.Name, this.Name);
                        e.SuppressKeyPress = true;
                        return;
                    case Keys.Next:
                        KeyCommandEvent.Invoke("SCROLL_PAGE_DOWN", this.Parent.Name, this.Name);
                        e.SuppressKeyPress = true;
                        return;
                    case Keys.Return:
                        e.SuppressKeyPress = true;
                        
                        KeyCommandEvent.Invoke("SAVE_QSO", this.Parent.Name, this.Name);
                        return;
                    // Left and Right only end the clear-field state, then move the caret normally
                    // through the base.
                    case Keys.Left:
                    case Keys.Right:
                        _clearField = false;
                        break;
                    case Keys.D0:
                    case Keys.D1:
                    case Keys.D2:
                    case Keys.D3:
                    case Keys.D4:
                    case Keys.D5:
                    case Keys.D6:
                    case Keys.D7:
                    case Keys.D8:
                    case Keys.D9:
                    case Keys.A:
                    case Keys.B:
                    case Keys.C:
                    case Keys.D:
                    case Keys.E:
                    case Keys.F:
                    case Keys.G:
                    case Keys.H:
                    case Keys.I:
                    case Keys.J:
                    case Keys.K:
                    case Keys.L:
                    case Keys.M:
                    case Keys.N:
                    case Keys.O:
                    case Keys.P:
                    case Keys.Q:
                    case Keys.R:
                    case Keys.S:
                    case Keys.T:
                    case Keys.U:
                    case Keys.V:
                    case Keys.W:
                    case Keys.X:
                    case Keys.Y:
                    case Keys.Z:
                    case Keys.NumPad0:
                    case Keys.NumPad1:
                    case Keys.NumPad2:
                    case Keys.NumPad3:
                    case Keys.NumPad4:
                    case Keys.NumPad5:
                    case Keys.NumPad6:
                    case Keys.NumPad7:
                    case Keys.NumPad8:
                    case Keys.NumPad9:
                        // The first letter or digit typed after Focus(true) raises
                        // INITIALIZE_ROW_SPECIAL once before the key is processed; the flag is
                        // cleared first, so later keys do not repeat it.
                        if (_clearField)
                        {
                            _clearField = false;
                            KeyCommandEvent.Invoke("INITIALIZE_ROW_SPECIAL", this.Parent.Name, this.Name);
                        }
                        break;
                }

                base.OnKeyDown(e);
            }
            else
            {
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// Filters typed characters. '&gt;' and '&lt;' request forward and backward focus moves and
        /// are swallowed; backspace always passes. Other characters go through one of three filters
        /// chosen by NumericOnly, CWCutNumbersAllowed and Is3rdLetterAllowed. A surviving character
        /// may first select the character under the caret so that it replaces it.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                case '>':
                    e.Handled = true;

                    if (FocusMoveRequested != null)
                    {
                        FocusMoveRequested(this.Name, "+", "SPACE");
                    }
                    break;
                case '<':
                    e.Handled = true;

                    if (FocusMoveRequested != null)
                    {
                        FocusMoveRequested(this.Name, "-", "SPACE");
                    }
                    break;
                case '\b': break;
                default:
                    // Filter 1, numeric with cut numbers: digits, '?' and the letters A, N, D, O,
                    // T, E and U in either case.
                    if ((_numericOnly) && (_cwCutNumbersAllowed))
                    {
                        switch (e.KeyChar.ToString().ToUpper())
                        {
                            case "0":
                            case "1":
                            case "2":
                            case "3":
                            case "4":
                            case "5":
                            case "6":
                            case "7":
                            case "8":
                            case "9":
                            //The "?" is ONLY used for CWCutNumbers
                            //even with a numeric field
                            case "?":
                            case "A":
                            case "N":
                            case "D":
                            case "O":
                            case "T":
                            case "E":
                            case "U":
                                
                                break;
                            default:
                                e.Handled = true;
                                break;
                        }
                    }
                    else
                    {
                        // Filter 2, numeric without third letters: only digits and '?'.
                        if ((_numericOnly) && (!_is3rdLetterAllowed))
                        {
                            switch (e.KeyChar)
                            {
                                case '0':
                                case '1':
                                case '2':
                                case '3':
                                case '4':
                                case '5':
                                case '6':
                                case '7':
                                case '8':
                                case '9':
                                //The "?" is ONLY used for CWCutNumbers
                                //even with a numeric field
                                case '?':
                                    break;
                                default:
                                    e.Handled = true;
                                    break;
                            }
                        }
                        else
                        {
                            // Filter 3, used when not numeric or when numeric with third letters:
                            // digits always pass; letters, '/' and '?' pass, limited to
                            // List3rdLetters in the numeric case; '.' passes only with
                            // IsDotAllowed; anything else, including space and Tab, is rejected.
                            // Example: numeric with List3rdLetters {"A"}: "7" and "a" pass, "B"
                            // does not.
                            switch (e.KeyChar.ToString().ToUpper())
                            {
                                case "0":
                                case "1":
                                case "2":
                                case "3":
                                case "4":
                                case "5":
                                case "6":
                                case "7":
                                case "8":
                                case "9":
                                    break;
                                case "A":
                                case "B":
                                case "C":
                                case "D":
                                case "E":
                                case "F":
                                case "G":
                                case "H":
                                case "I":
                                case "J":
                                case "K":
                                case "L":
                                case "M":
                                case "N":
                                case "O":
                                case "P":
                                case "Q":
                                case "R":
                                case "S":
                                case "T":
                                case "U":
                                case "V":
                                case "W":
                                case "X":
                                case "Y":
                                case "Z":
                                case "/":
                                case "?":
                                    if ((_numericOnly) && (_is3rdLetterAllowed))
                                    {
                                        if (!List3rdLetters.Contains(e.KeyChar.ToString().ToUpper())) e.Handled = true;
                                    }
                                    break;
                                default:
                                    if ((!_isDotAllowed) || ((_isDotAllowed) && (e.KeyChar.ToString().ToUpper() != "."))) e.Handled = true;
                                    break;
                            }
                        }
                    }
                    break;
            }

            // Replacement step: in overwrite mode the next character is selected; otherwise a '?'
            // right after the caret is selected, so typing fills the placeholder. Example: Text
            // "5?9", caret 1, typing 7 gives "579".
            if (!e.Handled)
            {
                if ((_overWriteMode) && (e.KeyChar != (char)0x08))
                    this.SelectionLength = 1;
                else
                    if ((e.KeyChar != (char)0x08) && (this.SelectionStart < this.Text.Length) && (this.Text.Substring(this.SelectionStart, 1) == "?"))
                        this.SelectionLength = 1;
            }

            base.OnKeyPress(e);

        }

        /// <summary>
        /// Tab and Shift+Tab count as input keys, so they reach OnKeyDown instead of moving focus
        /// between controls; their Tab character is then rejected by every OnKeyPress filter.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if ((keyData == Keys.Tab) || (keyData == (Keys.Tab | Keys.Shift)))
            {
                return true;
            }
            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Ctrl+Tab and Ctrl+Shift+Tab are sent straight to OnKeyDown with new event data and
        /// marked processed; both end in a base.OnKeyDown call there, so they surface as KeyDown
        /// events.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if ((keyData == (Keys.Tab | Keys.Control)) || (keyData == (Keys.Tab | Keys.Control | Keys.Shift)))
            {
                this.OnKeyDown(new KeyEventArgs(keyData));
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // The custom caret is Font.Size truncated to an int, minus one, pixels wide and as
            // tall as the control.
            CreateCaret(this.Handle, IntPtr.Zero, (int)this.Font.Size - 1, this.Height);
            SetCaretBlinkTime(-1);
            ShowCaret(this.Handle);

            //Make sure only offset is set
            this.SelectionLength = 0;
            FakeFocus = false;

            //Store position
            int tPos = this.SelectionStart;

            base.OnGotFocus(e);

            //Set the Position
            this.SelectionStart = tPos;
            this.SelectionLength = 0;

            if (FocusActivated != null)
            {
                FocusActivated(this.Name);
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            // Saves the caret for DoEnter and fake-focus painting, then destroys the caret created
            // in OnGotFocus.
            _lastCaretPosition = this.SelectionStart;
            DestroyCaret();
            base.OnLostFocus(e);
        }


        /// <summary>
        /// Queues a one-shot caret index for the next DoEnter or SetupRcvd; a '?' in the text
        /// overrides it, and an index past the end is clamped.
        /// </summary>
        public void SetCaretPosition(int newCaretPosition)
        {
            _newCaretPosition = newCaretPosition;
        }

        /// <summary>
        /// Repeats the caret setup of OnGotFocus after destroying the current caret, so the caret
        /// follows the present font size and height.
        /// </summary>
        public void ReCreateCaret()
        {
            DestroyCaret();
            CreateCaret(this.Handle, IntPtr.Zero, (int)this.Font.Size - 1, this.Height);
            SetCaretBlinkTime(-1);
            ShowCaret(this.Handle);
        }

        /// <summary>
        /// Forgets both stored positions, so the next DoEnter falls back to a '?' or the name-based
        /// defaults.
        /// </summary>
        public void ResetCaretPos()
        {
            _lastCaretPosition = -1;
            _newCaretPosition = -1;
        }

        /// <summary>
        /// Left-button messages are dropped without base processing, so the mouse cannot move the
        /// caret or select text; right-button messages are reposted to the parent with unchanged
        /// parameters instead of being handled here.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            int intTmp;
            int Msg = m.Msg;
            switch (Msg)
            {
                case WM_LBUTTONDOWN:
                case WM_LBUTTONUP:
                case WM_LBUTTONDBLCLK:
                break;

                case WM_RBUTTONDOWN:
                case WM_RBUTTONUP:
                    PostMessage(this.Parent.Handle, m.Msg, m.WParam, m.LParam);
                break;

                // Paint runs the base first and then draws overlays on top; both overlays expect
                // the parent to be a UCQSO, which supplies their colours.
                case WM_PAINT:
                base.WndProc(ref m);

                // While the clear flag is set and the caret is at or past ClearOffset, a 3-pixel
                // line is drawn on the bottom row under the text from ClearOffset to the end. Each
                // character counts as Font.Size - 1 pixels: size 12, ClearOffset 4 and 6
                // characters give a line from x 44 to 66.
                if ((_clearField) && this.Focused && (this.Text.Length > _clearOffset) && (this.SelectionStart >= _clearOffset))
                {
                    Graphics g = this.CreateGraphics();
                    UCQSO obj = (UCQSO)this.Parent;
                    Pen lastPen = new Pen(obj.EraseFieldColor, 3F);

                    int y = this.Height - 1;
                    int x1 = _clearOffset * ((int)this.Font.Size - 1);
                    int x2 = x1 + ((int)this.Font.Size - 1) * (this.Text.Length - _clearOffset);

                    g.DrawLine(lastPen, x1, y, x2, y);

                    lastPen.Dispose();
                    g.Dispose();
                }

                // Fake focus draws a box about one character wide where the caret would be: at the
                // first '?', else at the stored caret, else just past the last character, and at
                // the origin when the text is empty.
                if (this.FakeFocus)
                {

                    Graphics g = this.CreateGraphics();
                    Point posCaret;
                    UCQSO obj = (UCQSO)this.Parent;

                    Pen rectPen = new Pen(obj.NonFocusCursorColor);

                    if (this.Text.Length > 0)
                    {
                        intTmp = this.Text.IndexOf("?");
                        if (intTmp == -1)
                        {
                            if (this._lastCaretPosition < this.Text.Length)
                            {
                                posCaret = this.GetPositionFromCharIndex(this._lastCaretPosition);
                            }
                            else
                            {
                                posCaret = this.GetPositionFromCharIndex(this.Text.Length - 1);
                                // Past the end there is no character index to ask for, so the last
                                // character's position is shifted right by one font size.
                                posCaret.X += (int)this.Font.Size;
                            }
                        }
                        else
                        {
                            posCaret = this.GetPositionFromCharIndex(intTmp);
                        }
                    }
                    else
                    {
                        posCaret = new Point(0, 0);
                    }

                    Rectangle rect = new Rectangle(posCaret.X, posCaret.Y, (int)this.Font.Size - 2, this.Height - 1);
                    g.DrawRectangle(rectPen, rect);

                    rectPen.Dispose();
                    g.Dispose();
                }

                break;

                default:
                base.WndProc(ref m);
                break;
            }
        }

        public override bool PreProcessMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_KEYDOWN:
                case WM_SYSKEYDOWN:

                    // A key-down whose WParam equals 16 is consumed here and never reaches the
                    // control.
                    if ((Int32)m.WParam == 16)
                    {
                        return true;
                    }

                    // Only a parent of exactly type UCQSO, not a subclass, lets the main form's
                    // KeyboardModifiers see the key first; when its PreProcess returns true the
                    // message is consumed.
                    if ((this.Parent != null) && (this.Parent.GetType() == typeof(UCQSO)))
                    {
                        FrmMain main = ((UCQSO)this.Parent)._mainForm;

                        KeyboardModifiers mods = main.Modifiers;

                        if (mods.PreProcess(ref m, main, true, true))
                        {
                            return true;
                        }
                    }

                    break;
            }

            return base.PreProcessMessage(ref m);
        }

        /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
        {
            // Disposes the container created in InitializeComponent before the base disposal.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

    }
    /// <summary>
    /// A TextBox derived class KTNormalBox.
    /// </summary>
    public class KTNormalBox : TextBox
    {

        /// <summary>
        /// When true, OnKeyPress accepts only digits and, with DotAllowed, '.'.
        /// </summary>
        private bool _numericOnly = false;
        /// <summary>
        /// Lets '.' through both filters of OnKeyPress.
        /// </summary>
        private bool _isDotAllowed = false;

        public bool NumericOnly
        {
            get { return _numericOnly; }
            set { _numericOnly = value; }
        }

        public bool DotAllowed
        {
            get { return _isDotAllowed; }
            set { _isDotAllowed = value; }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="KTNormalBox"/> class.
        /// </summary>
        public KTNormalBox()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="KTNormalBox"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        public KTNormalBox(System.ComponentModel.IContainer container)
        {
            container.Add(this);

            this.InitializeComponent();
        }

        /// <summary>
        /// Backspace always passes. The numeric filter allows digits and an optional '.'; the other
        /// filter allows letters in either case, digits, '/', '?' and an optional '.'. Anything
        /// else, such as space, is swallowed. Unlike KTBox there are no focus keys and no
        /// placeholder replacement.
        /// </summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                case (char)0x08: break;
                default:
                    if (_numericOnly)
                    {
                        switch (e.KeyChar)
                        {
                            case '0':
                            case '1':
                            case '2':
                            case '3':
                            case '4':
                            case '5':
                            case '6':
                            case '7':
                            case '8':
                            case '9':
                                break;
                            case '.':
                                if (!_isDotAllowed) e.Handled = true;
                                break;
                            default:
                                e.Handled = true;
                                break;
                        }
                    }
                    else
                    {
                        switch (e.KeyChar.ToString().ToUpper())
                        {
                            case "0":
                            case "1":
                            case "2":
                            case "3":
                            case "4":
                            case "5":
                            case "6":
                            case "7":
                            case "8":
                            case "9":
                            case "A":
                            case "B":
                            case "C":
                            case "D":
                            case "E":
                            case "F":
                            case "G":
                            case "H":
                            case "I":
                            case "J":
                            case "K":
                            case "L":
                            case "M":
                            case "N":
                            case "O":
                            case "P":
                            case "Q":
                            case "R":
                            case "S":
                            case "T":
                            case "U":
                            case "V":
                            case "W":
                            case "X":
                            case "Y":
                            case "Z":
                            case "/":
                            case "?":
                                break;
                            case ".":
                                if (!_isDotAllowed) e.Handled = true;
                                break;
                            default:
                                e.Handled = true;
                                break;
                        }
                    }
                    break;
            }

            base.OnKeyPress(e);

        }

        /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

    }

}
