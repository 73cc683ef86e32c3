/*
 * Dialog that creates a new contest log or edits the header of an existing one, and validates the
 * station and contest fields against the chosen contest definition. The constructor fills the
 * grouped contest list and then loads its fields, either from last-session defaults or from the
 * header stored in the log file. Picking a contest swaps in that definition, which repopulates the
 * category, mode, overlay, station and class lists and sets which fields apply. On OK, fields are
 * normalized and DXCC and zones are suggested from the callsign. The CTY database is loaded if
 * needed, the form is copied into the header, and every contest-specific rule is checked, stopping
 * at the first failure. For a new contest the user then picks a .dxn file, default messages are
 * merged, and the header is written; DialogResult becomes OK only once that write succeeds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Net.Mail;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DXLogCalculators;
using DXLogDAL;

namespace DXLog.net
    {
    public partial class FrmContestConfiguration : Form
    {
        /// <summary>
        /// Header the caller reads once the dialog closes. It is read from the log file when
        /// editing and rebuilt by FillDALObject on each OK attempt when creating.
        /// </summary>
        public DALHeader _dalHeader;
        /// <summary>
        /// Keyed by contest name: the selection handler looks up the definition with the combo
        /// text, so each key must equal its definition's cdata.ContestName.
        /// </summary>
        private readonly Dictionary<string, ContestDefinition> _contestDefinitions = null;
        /// <summary>
        /// Chooses between the two constructor paths and, on OK, whether to ask for a file, delete
        /// old files and seed default messages.
        /// </summary>
        private readonly bool _newContest;
        private readonly FrmMain _mainForm;
        /// <summary>
        /// Path of the log file: passed in when editing, and chosen through the save dialog when
        /// creating, with ".dxn" appended if missing.
        /// </summary>
        public string _fileName = string.Empty;
        /// <summary>
        /// Definition of the contest selected now; it stays null until a real contest (not a group
        /// header) is picked, and btnOK_Click does nothing while it is null.
        /// </summary>
        private ContestDefinition _cdef = null;
        /// <summary>
        /// Either may be null on entry; btnOK_Click then builds both from the CTY file and hands
        /// them to the main form, and the DXCC helpers skip their work while the searcher is null.
        /// </summary>
        DXLogCalculators.DBLoader _dbLoader = null;
        DXLogCalculators.DXCCSearcher _dxccSearcher = null;
        private readonly string _appPath;

        /// <summary>
        /// Only builds the controls; with no definitions, no main form and no list fill, this
        /// instance cannot get past the contest checks in btnOK_Click.
        /// </summary>
        public FrmContestConfiguration()
            {
            InitializeComponent();
            }


        /// <summary>
        /// Order matters here: the contest list must be filled before a contest is selected, and
        /// selecting one fires cmbContest_SelectedIndexChanged, which fills the dependent combos
        /// that the field loaders then set.
        /// </summary>
        public FrmContestConfiguration(FrmMain mainForm,
            Dictionary<string, ContestDefinition> list, bool newContest,
            string fileName, DALHeader dlh, DBLoader dbLoader,
            DXCCSearcher dxccSearcher, string AppPath)
            {
            _contestDefinitions = list;
            _dbLoader = dbLoader;
            _dxccSearcher = dxccSearcher;
            _mainForm = mainForm;
            _appPath = AppPath;
            InitializeComponent();
            // Needs _contestDefinitions, so it must follow the assignments above.
            Fill_combos();
            _newContest = newContest;
            lbPeriod.Visible = false;
            lbUnassistedWarning.Visible = false;
            // The labels are hidden first; selecting a contest below shows the period label again
            // if the definition uses periods.
            if (_newContest)
                {
                // Reuses the contest of the last session if it had one. Index 0 may be a group
                // header row, and in that case no definition is loaded.
                if (dlh.ContestName != string.Empty)
                    cmbContest.SelectedItem = dlh.ContestName;
                else
                    cmbContest.SelectedIndex = 0;
                // Called after the contest selection, so the carried-over defaults are not wiped
                // when the selection handler resets the combos.
                FillDefaultFromDALObject(dlh);   // make sense in last session defaults
                }
            else
                {
                _fileName = fileName;
                // The header is read from the file and the file is closed right away; the same
                // file is opened again on OK to write the edited header.
                DALSQLMain dalSQLite = new DALSQLMain(_fileName);
                _dalHeader = dalSQLite.ReadHeader();
                dalSQLite.Close();
                FillFromDALObject();  // previously saved contest configuration
                }
            }

        /// <summary>
        /// Groups contests under header rows such as "&gt;&gt;&gt;&gt;&gt;&gt;&gt;&gt;  HF
        /// &lt;&lt;&lt;&lt;&lt;&lt;&lt;&lt;", sorted by group name. "LEGACY" is renamed to
        /// "ZZZLEGACY" only as a sort key, which places it after groups that sort before "Z", and
        /// it is shown under its real name. Contests with an empty group are listed first with no
        /// header row. A contest name repeated inside one group would make Dictionary.Add throw.
        /// </summary>
        private void Fill_combos()
            {
            Dictionary<string, Dictionary<string, string>> grouplist = new Dictionary<string, Dictionary<string, string>>();
            foreach (ContestDefinition cdef in _contestDefinitions.Values)
                {
                string key = cdef.cdata.ContestGroup.Replace("LEGACY", "ZZZLEGACY");
                if (!grouplist.ContainsKey(key))
                    grouplist.Add(key, new Dictionary<string, string>());
                if (grouplist.TryGetValue(key, out Dictionary<string, string> contestlist))
                    contestlist.Add(cdef.cdata.ContestName, cdef.cdata.ContestName);
                }

            // The order is kept by rebuilding the dictionary from the sorted pairs, so the loop
            // below walks the groups in key order.
            grouplist = grouplist.OrderBy(obj => obj.Key).ToDictionary(obj => obj.Key, obj => obj.Value);
            foreach (string group in grouplist.Keys)
                {
                // The ">" prefix of header rows is what the selection handler, btnOK_Click and the
                // draw handler use to tell them apart from contests.
                if (group != string.Empty)
                    cmbContest.Items.Add(">>>>>>>>  " + group.Replace("ZZZLEGACY", "LEGACY") + "  <<<<<<<<");
                if (grouplist.TryGetValue(group, out Dictionary<string, string> contestlist))
                    {
                    foreach (string contestname in contestlist.Values)
                        cmbContest.Items.Add(contestname);
                    }
                }
            }

        /// <summary>
        /// Ignores header rows, so a header pick leaves the previous definition and combo contents
        /// in place. Each of the five lists in the new definition must hold at least one entry,
        /// because index 0 is selected in every combo afterwards.
        /// </summary>
        private void cmbContest_SelectedIndexChanged(object sender, EventArgs e)
            {
            // Setting SelectedIndex to -1 would make this cast yield null and throw; the
            // constructor and the loaders only select by item or index 0.
            if(((string)cmbContest.SelectedItem).StartsWith(">"))
                {
                return;
                }

            _cdef = _contestDefinitions[(string) cmbContest.SelectedItem];

            cmbCategory.Items.Clear();
            foreach (string s in _cdef.cdata.categories)
                cmbCategory.Items.Add(s);

            cmbMode.Items.Clear();
            foreach (string s in _cdef.cdata.Category_Modes)
                cmbMode.Items.Add(s);

            cmbOverlay.Items.Clear();
            foreach (string s in _cdef.cdata.overlay)
                cmbOverlay.Items.Add(s);

            cmbStation.Items.Clear();
            foreach (string s in _cdef.cdata.station)
                cmbStation.Items.Add(s);

            cmbClass.Items.Clear();
            foreach (string s in _cdef.cdata.cclass)
                cmbClass.Items.Add(s);

            // Selecting index 0 here resets the user's earlier choices on every contest change;
            // FillFromDALObject sets the saved values after this runs.
            cmbCategory.SelectedIndex = 0;
            cmbMode.SelectedIndex = 0;
            cmbOverlay.SelectedIndex = 0;
            cmbClass.SelectedIndex = 0;
            cmbStation.SelectedIndex = 0;

            lbPeriod.Visible = _cdef.cdata.period;
            if (_cdef.cdata.period_autoswitch)
                lbPeriod.Text = "Contest has automatic periods";
            else
                lbPeriod.Text = "Contest has manual periods";

            // Hides the tips button when the contest has no information text, so btnTips_Click
            // only runs with a non-empty text.
            if (_cdef.cdata.contest_information == "")
                btnTips.Visible = false;
            else
                btnTips.Visible = true;

            
            //enable exchange textbox if requested
            if (_cdef.cdata.cfg_mult == true)
                {
                txtExchange.Enabled = true;
                }
            else
                {
                // Clearing the text as well as disabling the box keeps a stale exchange from
                // reaching the header of a contest that does not use one.
                txtExchange.Enabled = false;
                txtExchange.Text = "";
                }
            }

        /// <summary>
        /// Each check shows an error, focuses the field and returns, so the dialog stays open.
        /// DialogResult is set only at the end, after the header has been written.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
            {
            // Pressing Enter triggers this handler through AcceptButton even when nothing is
            // selected, so a null selection returns silently.
            if (cmbContest.SelectedItem == null) return;
            if(((string)cmbContest.SelectedItem).StartsWith(">"))
                {
                MessageBox.Show("Please select a valid contest.", "Contest selection error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                cmbContest.Focus();
                return;
                }

            if (_cdef == null)
                {
                return;
                }

            // The text boxes are trimmed in place, so the user sees the cleaned values and the
            // validation below compares trimmed text; for example " 05 " becomes "05".
            txtCallsign.Text = txtCallsign.Text.Trim();
            txtDXCC.Text = txtDXCC.Text.Trim();
            txtCQ.Text = txtCQ.Text.Trim();
            txtITU.Text = txtITU.Text.Trim();
            txtState.Text = txtState.Text.Trim();
            txtExchange.Text = txtExchange.Text.Trim();
            txtGrid.Text = txtGrid.Text.ToUpper().Trim();
            txtOPName.Text = txtOPName.Text.Trim();
            txtPower.Text = txtPower.Text.Trim();
            txtEmail.Text = txtEmail.Text.Trim();

            //auto suggest DXCC and zones when text was changed
            UpdateZoneDXCCfromCall(false);
            //check DXCC
            if (!ValidateDXCCPrefix())
                return;

            // Copies the form into _dalHeader before the rest of the checks, because SetMyDXCC
            // below reads it. A new contest gets a fresh header on every OK attempt.
            FillDALObject();

            //some more validity checks gere
            if (!Regex.IsMatch(txtCallsign.Text, "^[A-Z0-9/]+$"))
                {
                MessageBox.Show("Invalid callsign.", "Callsign field error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtCallsign.Focus();
                return;
                }

            // A callsign that no entity matches passes only if the user typed a prefix in the DXCC
            // field; that prefix was already checked by ValidateDXCCPrefix.
            if (_dxccSearcher != null)
                {
                DXCC dxcc = _dxccSearcher.findDXCC(txtCallsign.Text);
                if(dxcc == null)
                    {
                    if (txtDXCC.Text == string.Empty)
                        {
                        MessageBox.Show("DXCC entity cannot be determined from callsign.\n" +
                             "Please enter a valid primary DXCC prefix in the DXCC field.", "Callsign field error",
                             MessageBoxButtons.OK, MessageBoxIcon.Error);
                        txtCallsign.Focus();
                        return;
                        }
                    }
                }

            // The database is loaded on the first OK when none was passed in. The main form's CTY
            // file type 1, 2 or 3 picks the file; any other value leaves the file name empty.
            if (_dbLoader == null)
                {
                string ctyfilename = string.Empty;
                switch (_mainForm.DefaultCTYFileType)
                    {
                    case 1:
                        ctyfilename = "CTY.DAT";
                        break;
                    case 2:
                        ctyfilename = "CTY_WT.DAT";
                        break;
                    case 3:
                        ctyfilename = "CTY_WT_MOD.DAT";
                        break;
                    }

                _dbLoader = new DBLoader(_appPath, @"Database\", "CTY", ctyfilename);
                _dxccSearcher = new DXCCSearcher(_dbLoader.DXCCList, _dbLoader.DXCCPrefixList, _dbLoader.DXCCExceptionList);
                // Handing the new loader and searcher to the main form lets it reuse them instead
                // of loading the database again.
                _mainForm.SetDBLoader(_dbLoader, _dxccSearcher);
                }

            // Step 1 loads the definition's files, the ARRL-list flag is applied, and the
            // station's own DXCC is set from the header; only then is step 2 loaded.
            _cdef.LoadDatabaseFiles(1, _dbLoader, _dxccSearcher);

            if (_dxccSearcher != null)
                _dxccSearcher.UseARRLList = _cdef.cdata.dxcc_db_use_arrl_list;

            _cdef.SetMyDXCC(_dalHeader);
            _cdef.LoadDatabaseFiles(2, _dbLoader, _dxccSearcher);

            //Exchange
            if (_cdef.cdata.cfg_mult == true)
                {
                //Mandatory logic
                if(_cdef.cdata.cfg_mult_mandatory == true)
                    {
                    // Whether the exchange is mandatory is checked first, so the DX, slash and
                    // section rules below only see non-empty text or an optional blank.
                    if(txtExchange.Text == string.Empty)
                        {
                        // Each message falls back to a built-in text when the definition gives no
                        // error text of its own; the rules and exchange strings from the
                        // definition are passed along to the message box.
                        Helper.ShowMsgBox(_cdef.cdata.cfg_mult_errortext == string.Empty ? 
                            "Exchange field is mandatory." : _cdef.cdata.cfg_mult_errortext, 
                            "Exchange field error", MessageBoxButtons.OK, MessageBoxIcon.Error, 
                            _cdef.cdata.ContestRules, _cdef.cdata.ContestExch);
                        txtExchange.Focus();
                        return;
                        }
                    }


                //specific "hard-coded" logic
                //DX not allowed
                if (txtExchange.Text == "DX" && _cdef.cdata.cfg_mult_dx_allowed == false)
                    {
                    Helper.ShowMsgBox(_cdef.cdata.cfg_mult_errortext == string.Empty ? 
                            "DX is not a valid entry in Exchange field." :
                        _cdef.cdata.cfg_mult_errortext, "Exchange field error", MessageBoxButtons.OK, 
                        MessageBoxIcon.Error, _cdef.cdata.ContestRules, _cdef.cdata.ContestExch);
                    txtExchange.Focus();
                    return;
                    }

                //Slashes not allowed
                if (txtExchange.Text.Contains("/") == true && 
                    _cdef.cdata.cfg_mult_slash_allowed == false &&
                    _cdef.cdata.cfg_mult_slash_ignored == false)
                    {
                    Helper.ShowMsgBox(_cdef.cdata.cfg_mult_errortext == string.Empty ? 
                        "/ is not allowed in Exchange field." : _cdef.cdata.cfg_mult_errortext,
                        "Exchange field error", MessageBoxButtons.OK, MessageBoxIcon.Error, 
                        _cdef.cdata.ContestRules, _cdef.cdata.ContestExch);
                    txtExchange.Focus();
                    return;
                    }

                // Example: "MA/NH" gives sections "MA" and "NH", each checked on its own, while
                // "MA/" gives "MA" and an empty section.
                string[] split_exch;
                // "FOR EACH" slashed sections in exchange
                if (_cdef.cdata.cfg_mult_slash_ignored == false)
                    split_exch = txtExchange.Text.Split('/');
                else
                    split_exch = new string[] { txtExchange.Text };

                foreach (string sec in split_exch)
                    {
                    // Without a contest regex, only the list, ITU and CQ sources are checked, and
                    // empty sections are skipped; any other source accepts the section as it is.
                    if (_cdef.cdata.cfg_mult_rgx_check == string.Empty)
                        {
                        //specific "hard-coded" exchange checks
                        if (sec != string.Empty)
                            {
                            switch (_cdef.cdata.cfg_mult_from)
                                {
                                case "CUSTOM_MULT_LIST":
                                    // The custom list is rebuilt for every section on this path;
                                    // the regex and state paths build it only when it is empty.
                                    _cdef.CreateMultList();
                                    if (sec != "DX" && !_cdef.CustomMultKeys.Keys.Contains(sec))
                                        {
                                        Helper.ShowMsgBox(_cdef.cdata.cfg_mult_errortext == string.Empty ?
                                            "Invalid entry in Exchange field." :
                                            _cdef.cdata.cfg_mult_errortext, "Exchange field error", MessageBoxButtons.OK,
                                            MessageBoxIcon.Error, _cdef.cdata.ContestRules, _cdef.cdata.ContestExch);
                                        txtExchange.Focus();
                                        return;
                                        }

                                    break;
                                case "ITUZONE":
                                    // A failed parse leaves 0, which fails the range test, so
                                    // "ABC" is rejected along with "0" and "91"; "08" parses to 8
                                    // and passes.
                                    int.TryParse(sec, out int izone);
                                    if (izone < 1 || izone > 90)
                                        {
                                        Helper.ShowMsgBox(_cdef.cdata.cfg_mult_errortext == string.Empty ?
                                            "Invalid ITU zone in Exchange field." :
                                            _cdef.cdata.cfg_mult_errortext, "Exchange field error", MessageBoxButtons.OK,
                                            MessageBoxIcon.Error, _cdef.cdata.ContestRules, _cdef.cdata.ContestExch);
                                        txtExchange.Focus();
                                        return;
                                        }
                                    break;
                                case "CQZONE":
                                    // Same rule for CQ zones, range 1 to 40: "40" passes and "41"
                                    // fails.
                                    int.TryParse(sec, out int czone);
                                    if (czone < 1 || czone > 40)
                                        {
                                        Helper.ShowMsgBox(_cdef.cdata.cfg_mult_errortext == string.Empty ?
                                            "Invalid CQ zone in Exchange field." :
                                            _cdef.cdata.cfg_mult_errortext, "Exchange field error", MessageBoxButtons.OK,
                                            MessageBoxIcon.Error, _cdef.cdata.ContestRules, _cdef.cdata.ContestExch);
                                        txtExchange.Focus();
                                        return;
                                        }

                                    break;
                                }
                            }
                        }
                    else
                        {
                        // With a regex, each section is tested, empty ones included. A
                        // "CUSTOM_MULT_LIST" token in the pattern is replaced by an anchored list
                        // of the multiplier keys.
                        string rgx = _cdef.cdata.cfg_mult_rgx_check;
                        if (rgx.Contains("CUSTOM_MULT_LIST"))
                            {
                            if (_cdef.CustomMultList.Count == 0)
                                _cdef.CreateMultList();

                            // Example: keys MA and NH give "^(MA|NH)$". The keys go into the
                            // pattern as they are, so any regex characters in a key keep their
                            // regex meaning.
                            string rep = "^(" + string.Join("|", _cdef.CustomMultList.Keys) + ")$";
                            rgx = rgx.Replace("CUSTOM_MULT_LIST", rep);
                            }

                        // The pattern from the definition is compiled here on each OK, so a
                        // pattern Regex cannot parse throws out of this handler.
                        Regex rgx_mult = new Regex(rgx);
                        if (!rgx_mult.IsMatch(sec))
                            {
                            Helper.ShowMsgBox(_cdef.cdata.cfg_mult_errortext == string.Empty ? 
                                    "Invalid entry in Exchange field." : _cdef.cdata.cfg_mult_errortext, 
                                "Exchange field error", MessageBoxButtons.OK, MessageBoxIcon.Error, _cdef.cdata.ContestRules,
                                _cdef.cdata.ContestExch);
                            txtExchange.Focus();
                            return;
                            }
                        }
                    }
                }

            //CQ zone
            if (_cdef.cdata.cfg_cqzone_mandatory == true && txtCQ.Text == string.Empty)
                {
                Helper.ShowMsgBox(_cdef.cdata.cfg_cqzone_errortext == string.Empty ? "CQ zone is mandatory." : _cdef.cdata.cfg_cqzone_errortext, 
                    "CQ zone field error", MessageBoxButtons.OK, MessageBoxIcon.Error, 
                    _cdef.cdata.ContestRules, _cdef.cdata.ContestExch);
                txtCQ.Focus();
                return;
                }
            // Zones are checked against a fixed format even when optional: one optional leading
            // zero, then 1 to 40. "05" and "40" pass; "0", "00" and "41" fail.
            if (txtCQ.Text != string.Empty)
                {
                if (!Regex.IsMatch(txtCQ.Text, "^(0?[1-9]|[1-3][0-9]|40)$"))
                    {
                    Helper.ShowMsgBox(_cdef.cdata.cfg_cqzone_errortext == string.Empty ? "Invalid entry in CQ zone field." : _cdef.cdata.cfg_cqzone_errortext,
                        "CQ zone field error", MessageBoxButtons.OK, MessageBoxIcon.Error, _cdef.cdata.ContestRules,
                        _cdef.cdata.ContestExch);
                    txtCQ.Focus();
                    return;
                    }
                }
            //ITU zone
            if (_cdef.cdata.cfg_ituzone_mandatory == true && txtITU.Text == string.Empty)
                {
                Helper.ShowMsgBox(_cdef.cdata.cfg_ituzone_errortext == string.Empty ? "ITU zone is mandatory." : _cdef.cdata.cfg_ituzone_errortext,
                    "ITU zone field error", MessageBoxButtons.OK, MessageBoxIcon.Error, _cdef.cdata.ContestRules,
                    _cdef.cdata.ContestExch);
                txtITU.Focus();
                return;
                }
            if (txtITU.Text != string.Empty)
                {
                // Same shape for ITU zones, 1 to 90: "9", "09" and "90" pass, and "91" fails.
                if (!Regex.IsMatch(txtITU.Text, "^(0?[1-9]|[1-8][0-9]|90)$"))
                    {
                    Helper.ShowMsgBox(_cdef.cdata.cfg_ituzone_errortext == string.Empty ? "Invalid entry in ITU zone field." : _cdef.cdata.cfg_ituzone_errortext,
                        "ITU zone field error", MessageBoxButtons.OK, MessageBoxIcon.Error, _cdef.cdata.ContestRules,
                        _cdef.cdata.ContestExch);
                    txtITU.Focus();
                    return;
                    }
                }

            //State
            if (_cdef.cdata.cfg_state_mandatory == true && txtState.Text == string.Empty)
                {
                Helper.ShowMsgBox(_cdef.cdata.cfg_state_errortext == string.Empty ? "State/Province/Other is mandatory." : _cdef.cdata.cfg_state_errortext,
                    "State/Province/Other field error", MessageBoxButtons.OK, MessageBoxIcon.Error, _cdef.cdata.ContestRules,
                    _cdef.cdata.ContestExch);
                txtState.Focus();
                return;
                }
            if (txtState.Text != string.Empty)
                {
                // With no state regex, only the custom multiplier list is enforced; other
                // cfg_state_from values accept any text.
                if (_cdef.cdata.cfg_state_rgx_check == string.Empty)
                    {
                    //specific "hard-coded" exchange check
                    if (txtState.Text != string.Empty)
                        {
                        switch (_cdef.cdata.cfg_state_from)
                            {
                            case "CUSTOM_MULT_LIST":
                                if (_cdef.CustomMultList.Count == 0)
                                    _cdef.CreateMultList();

                                // Unlike the exchange check, "DX" has no special case here and
                                // must be in the list keys.
                                if (!_cdef.CustomMultKeys.Keys.Contains(txtState.Text))
                                    {
                                    Helper.ShowMsgBox(_cdef.cdata.cfg_state_errortext == string.Empty ? "Invalid entry in State/Province/Other field." : _cdef.cdata.cfg_state_errortext,
                                        "State/Province/Other field error", MessageBoxButtons.OK, MessageBoxIcon.Error, _cdef.cdata.ContestRules,
                                        _cdef.cdata.ContestExch);
                                    txtState.Focus();
                                    return;
                                    }

                                break;
                            }
                        }
                    }
                else
                    {
                    // A state regex is not anchored by the code, so a pattern without ^ and $ also
                    // accepts text that merely contains a match.
                    Regex rgx_state = new Regex(_cdef.cdata.cfg_state_rgx_check);
                    if (!rgx_state.IsMatch(txtState.Text))
                        {
                        Helper.ShowMsgBox(_cdef.cdata.cfg_state_errortext == string.Empty ? "Invalid entry in State/Province/Other field." : _cdef.cdata.cfg_state_errortext,
                            "State/Province/Other field error", MessageBoxButtons.OK, MessageBoxIcon.Error, _cdef.cdata.ContestRules,
                            _cdef.cdata.ContestExch);
                        txtState.Focus();
                        return;
                        }
                    }
                }

            //DXCC
            if (_cdef.cdata.cfg_mydxcc_mandatory == true &&
                                txtDXCC.Text == string.Empty)
                {
                Helper.ShowMsgBox(_cdef.cdata.cfg_mydxcc_errortext == string.Empty ? "DXCC prefix is mandatory." : _cdef.cdata.cfg_mydxcc_errortext,
                        "DXCC prefix field error", MessageBoxButtons.OK, MessageBoxIcon.Error, _cdef.cdata.ContestRules,
                        _cdef.cdata.ContestExch);
                txtDXCC.Focus();
                return;
                }
            //OPName
            if (_cdef.cdata.cfg_opname_mandatory == true && txtOPName.Text == string.Empty)
                {
                Helper.ShowMsgBox(_cdef.cdata.cfg_opname_errortext == string.Empty ? "Operator name is mandatory." : _cdef.cdata.cfg_opname_errortext,
                    "Operator name field error", MessageBoxButtons.OK, MessageBoxIcon.Error, _cdef.cdata.ContestRules,
                    _cdef.cdata.ContestExch);
                txtOPName.Focus();
                return;
                }

            //operators
            if (_cdef.cdata.StatsType.Contains("WRTC"))
                {
                if (txtOperators.Text == string.Empty)
                    {
                    Helper.ShowMsgBox("Enter the callsigns of both operators.", "Operators field error",
                        MessageBoxButtons.OK, MessageBoxIcon.Error, _cdef.cdata.ContestRules,
                        _cdef.cdata.ContestExch);
                    txtOperators.Focus();
                    return;
                    }
                }


            // The power regex runs only when power is mandatory, so optional power text is saved
            // without a format check.
            if (_cdef.cdata.cfg_power_mandatory == true)
                {
                if (txtPower.Text == string.Empty)
                    {
                    Helper.ShowMsgBox(_cdef.cdata.cfg_power_errortext == string.Empty ? "Power is mandatory." : _cdef.cdata.cfg_power_errortext, 
                        "Power field error", MessageBoxButtons.OK, MessageBoxIcon.Error, _cdef.cdata.ContestRules,
                        _cdef.cdata.ContestExch);
                    txtPower.Focus();
                    return;
                    }
                if (_cdef.cdata.cfg_power_rgx_check != string.Empty)
                    {
                    Regex rgx_power = new Regex(_cdef.cdata.cfg_power_rgx_check);
                    if (!rgx_power.IsMatch(txtPower.Text))
                        {
                        Helper.ShowMsgBox(_cdef.cdata.cfg_power_errortext == string.Empty ? "Invalid entry in Power field." : _cdef.cdata.cfg_power_errortext, "Power field error", MessageBoxButtons.OK, MessageBoxIcon.Error, _cdef.cdata.ContestRules,
                            _cdef.cdata.ContestExch);
                        txtPower.Focus();
                        return;
                        }
                    }
                }
            //Grid
            if (_cdef.cdata.cfg_grid_mandatory == true && txtGrid.Text == string.Empty)
                {
                Helper.ShowMsgBox(_cdef.cdata.cfg_grid_errortext == string.Empty ? "Grid square is mandatory." : _cdef.cdata.cfg_grid_errortext,
                    "Grid square field error", MessageBoxButtons.OK, MessageBoxIcon.Error, _cdef.cdata.ContestRules,
                    _cdef.cdata.ContestExch);
                txtGrid.Focus();
                return;
                }
            if (txtGrid.Text != string.Empty)
                {
                // The grid pattern runs whenever a grid is typed. An empty pattern matches any
                // text, so a contest without a grid regex accepts any grid.
                Regex rgx_grid = new Regex(_cdef.cdata.cfg_grid_rgx_check);
                if (!rgx_grid.IsMatch(txtGrid.Text))
                    {
                    Helper.ShowMsgBox(_cdef.cdata.cfg_grid_errortext == string.Empty ? "Invalid entry in Grid square field." : _cdef.cdata.cfg_grid_errortext,
                        "Grid square field error", MessageBoxButtons.OK, MessageBoxIcon.Error, _cdef.cdata.ContestRules,
                        _cdef.cdata.ContestExch);
                    txtGrid.Focus();
                    return;
                    }
                }
            //Operators
            if (txtOperators.Text != string.Empty && !Regex.IsMatch(txtOperators.Text, "^[A-Z0-9\\,\\@\\ ]+$"))
                {
                Helper.ShowMsgBox("Invalid entry in Operators field.\nAllowed characters are:  A-Z 0-9 @ ,", "Operators field error",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, "", "");
                txtOperators.Focus();
                return;
                }

            //E-mail
            if (txtEmail.Text != string.Empty)
                {
                // MailAddress throws FormatException for text it cannot parse; the object itself
                // is not used.
                try
                    {
                    var emailAddress = new MailAddress(txtEmail.Text);
                    }
                catch (FormatException)
                    {
                    Helper.ShowMsgBox("Invalid email address.", "Email field error", MessageBoxButtons.OK, MessageBoxIcon.Error, _cdef.cdata.ContestRules,
                        _cdef.cdata.ContestExch);
                    txtEmail.Focus();
                    return;
                    }
                }
            else if (_cdef.cdata.cfg_email_mandatory)
                {
                MessageBox.Show("Email address is mandatory.", "Email field error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtEmail.Focus();
                return;
                }


            if (_newContest)
                {
                SaveFileDialog sfd = new SaveFileDialog
                    {
                    OverwritePrompt = true,
                    Title = "New contest file", Filter = "DXLog.net files (*.dxn)|*.dxn",
                    InitialDirectory = _mainForm.LogFileDirectory
                    };

                // Cancelling the save dialog returns with the form still open and nothing written.
                if (_mainForm.ShowFileDialog(sfd) == DialogResult.OK &&
                            sfd.FileName != string.Empty)
                    {
                    // Example: "field" becomes "field.dxn"; "FIELD.DXN" is kept as it is, since
                    // the test uppercases the name first.
                    _fileName = sfd.FileName;
                    if (!_fileName.ToUpper().EndsWith(".DXN"))
                        _fileName = _fileName + ".dxn";
                    // Overwriting a log removes the old file and its ".qtc" and ".not" companions,
                    // so the new contest starts with none of the old data.
                    if (System.IO.File.Exists(_fileName))
                        System.IO.File.Delete(_fileName);
                    if (System.IO.File.Exists(_fileName + ".qtc"))
                        System.IO.File.Delete(_fileName + ".qtc");
                    if (System.IO.File.Exists(_fileName + ".not"))
                        System.IO.File.Delete(_fileName + ".not");
                    }
                else
                    {
                    return;
                    }
                }

            // Opened for both paths: a new file for a new contest, or the file read in the
            // constructor when editing.
            DALSQLMain dalSQLite = new DALSQLMain(_fileName);
            if (_newContest)
                {
                // Message defaults come from the definition and can depend on the exchange text,
                // and they are seeded only for a new contest. When editing, the messages stay as
                // read from the file.
                DALMSG df = _cdef.cdata.GetDefaultMessages(txtExchange.Text);
                // A message edited in an earlier log of this contest takes the definition's place.
                DALMSG saved = _mainForm.SavedMessages(_dalHeader.ContestName);
                // Copies each public field of the saved set whose string value is not empty over
                // the default. The cast assumes every public field of DALMSG is a string.
                if (saved != null)
                    foreach (System.Reflection.FieldInfo fi in typeof(DALMSG).GetFields())
                        if ((string)fi.GetValue(saved) != string.Empty)
                            fi.SetValue(df, fi.GetValue(saved));
                _dalHeader.CWMessage1 = df.CWMessage1;
                _dalHeader.CWMessage2 = df.CWMessage2;
                _dalHeader.CWMessage3 = df.CWMessage3;
                _dalHeader.CWMessage4 = df.CWMessage4;
                _dalHeader.CWMessage5 = df.CWMessage5;
                _dalHeader.CWMessage6 = df.CWMessage6;
                _dalHeader.CWMessage7 = df.CWMessage7;
                _dalHeader.CWMessageINS = df.CWMessageINS;
                _dalHeader.CWMessagePLUS = df.CWMessagePLUS;
                _dalHeader.SP_CWMessage1 = df.SP_CWMessage1;
                _dalHeader.SP_CWMessage2 = df.SP_CWMessage2;
                _dalHeader.SP_CWMessage3 = df.SP_CWMessage3;
                _dalHeader.SP_CWMessage4 = df.SP_CWMessage4;
                _dalHeader.SP_CWMessage5 = df.SP_CWMessage5;
                _dalHeader.SP_CWMessage6 = df.SP_CWMessage6;
                _dalHeader.SP_CWMessage7 = df.SP_CWMessage7;
                _dalHeader.SP_CWMessageINS = df.SP_CWMessageINS;
                _dalHeader.SP_CWMessagePLUS = df.SP_CWMessagePLUS;
                }

            // A failed write shows an error and leaves DialogResult unset, so the dialog stays
            // open and the user can try again.
            try
                {
                dalSQLite.WriteHeader(_dalHeader);
                dalSQLite.Close();
                this.DialogResult = DialogResult.OK;
                }
            catch
                {
                Helper.ShowMsgBox("Log file not writeable.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error, "", "");
                }
            }

        /// <summary>
        /// Writes every control into the header; the combos go in as their selected text, which is
        /// null when a combo has no selection. The certificate box is stored as "1" or "0".
        /// </summary>
        private void FillDALObject()
            {
            if (_newContest) _dalHeader = new DALHeader();

            _dalHeader.Callsign = txtCallsign.Text;
            _dalHeader.GridSquare = txtGrid.Text;
            _dalHeader.Exchange = txtExchange.Text;
            _dalHeader.DXCCPrefix = txtDXCC.Text;
            _dalHeader.CQZone = txtCQ.Text;
            _dalHeader.ITUZone = txtITU.Text;
            _dalHeader.State = txtState.Text;

            _dalHeader.Name = txtName.Text;
            _dalHeader.Address1 = txtAddress1.Text;
            _dalHeader.Address2 = txtAddress2.Text;
            _dalHeader.AddressCountry = txtAddressCountry.Text;
            _dalHeader.AddressCity = txtAddressCity.Text;
            _dalHeader.AddressState = txtAddressState.Text;
            _dalHeader.AddressZip = txtAddressZip.Text;
            _dalHeader.RequestCertificate = chkCertificate.Checked ? "1" : "0";
            _dalHeader.Email = txtEmail.Text;
            _dalHeader.Club = txtClub.Text;

            _dalHeader.ContestName = (string)cmbContest.SelectedItem;
            _dalHeader.ContestCategory = (string)cmbCategory.SelectedItem;
            _dalHeader.ContestMode = (string)cmbMode.SelectedItem;
            _dalHeader.ContestOverlay = (string)cmbOverlay.SelectedItem;
            _dalHeader.ContestStation = (string)cmbStation.SelectedItem;
            _dalHeader.ContestClass = (string)cmbClass.SelectedItem;
            _dalHeader.ContestOPName = txtOPName.Text;
            _dalHeader.ContestPower = txtPower.Text;
            _dalHeader.ContestOperators = txtOperators.Text;
            }

        /// <summary>
        /// Defaults for a new contest from the previous header. Exchange, state, operators and the
        /// category combos are not carried over, and the certificate request is always checked.
        /// </summary>
        private void FillDefaultFromDALObject(DALHeader dlh)
            {
            txtCallsign.Text = dlh.Callsign;
            txtGrid.Text = dlh.GridSquare;
            txtDXCC.Text = dlh.DXCCPrefix;
            txtCQ.Text = dlh.CQZone;
            txtITU.Text = dlh.ITUZone;

            txtName.Text = dlh.Name;
            txtAddress1.Text = dlh.Address1;
            txtAddress2.Text = dlh.Address2;
            txtAddressCountry.Text = dlh.AddressCountry;
            txtAddressCity.Text = dlh.AddressCity;
            txtAddressState.Text = dlh.AddressState;
            txtAddressZip.Text = dlh.AddressZip;
            chkCertificate.Checked = true;
            txtEmail.Text = dlh.Email;
            
            txtOPName.Text = dlh.ContestOPName;
            txtPower.Text = dlh.ContestPower;
            txtClub.Text = dlh.Club;
            }

        /// <summary>
        /// The exchange text is set before the contest is selected. If the selected contest takes
        /// no exchange, the selection handler clears it again. The dependent combos are set after
        /// the contest, once the handler has filled their lists.
        /// </summary>
        private void FillFromDALObject()
            {
            txtCallsign.Text = _dalHeader.Callsign;
            txtGrid.Text = _dalHeader.GridSquare;
            txtExchange.Text = _dalHeader.Exchange;
            txtDXCC.Text = _dalHeader.DXCCPrefix;
            txtCQ.Text = _dalHeader.CQZone;
            txtITU.Text = _dalHeader.ITUZone;
            txtState.Text = _dalHeader.State;

            txtName.Text = _dalHeader.Name;
            txtAddress1.Text = _dalHeader.Address1;
            txtAddress2.Text = _dalHeader.Address2;
            txtAddressCountry.Text = _dalHeader.AddressCountry;
            txtAddressCity.Text = _dalHeader.AddressCity;
            txtAddressState.Text = _dalHeader.AddressState;
            txtAddressZip.Text = _dalHeader.AddressZip;
            // Only "1" counts as checked, matching what FillDALObject writes.
            chkCertificate.Checked = _dalHeader.RequestCertificate == "1";
            txtEmail.Text = _dalHeader.Email;
            txtClub.Text = _dalHeader.Club;

            cmbContest.SelectedItem = _dalHeader.ContestName;
            cmbCategory.SelectedItem = _dalHeader.ContestCategory; 
            cmbMode.SelectedItem = _dalHeader.ContestMode;
            cmbOverlay.SelectedItem = _dalHeader.ContestOverlay;
            cmbStation.SelectedItem = _dalHeader.ContestStation;
            cmbClass.SelectedItem = _dalHeader.ContestClass;
            txtOPName.Text = _dalHeader.ContestOPName;
            txtPower.Text = _dalHeader.ContestPower;
            txtOperators.Text = _dalHeader.ContestOperators;
            }

        /// <summary>
        /// Reached only while the button is visible, which the selection handler allows only for a
        /// loaded definition with non-empty information.
        /// </summary>
        private void btnTips_Click(object sender, EventArgs e)
            {
            MessageBox.Show(_cdef.cdata.contest_information, "Contest information", MessageBoxButtons.OK, MessageBoxIcon.None);
            }

        /// <summary>
        /// Owner-draws the contest list: group header rows get a yellow background and a bold font,
        /// and contest rows use the normal background. Any drawing exception is swallowed, so a
        /// failure leaves that row blank instead of breaking the dialog.
        /// </summary>
        private void cmbContest_DrawItem(object sender, DrawItemEventArgs e)
            {
            try
                {
                // An index of -1 is passed when there is no item to draw, for example an empty
                // edit area.
                if (e.Index < 0) return;
                string text = ((ComboBox)sender).Items[e.Index].ToString();
                Font font = ((Control)sender).Font;
                Brush brush;

                if (text.StartsWith(">>>"))
                    {
                    brush = new SolidBrush(Color.Yellow);
                    e.Graphics.FillRectangle(brush, e.Bounds);
                    font = new Font(font, FontStyle.Bold);
                    }
                else
                    e.DrawBackground();

                // The text brush is made after the header branch because that branch reused the
                // variable for the yellow fill.
                brush = new SolidBrush(((Control)sender).ForeColor);
                e.Graphics.DrawString(text, font, brush, e.Bounds.X, e.Bounds.Y);
                }
            catch
                {
                }
            }

        /// <summary>
        /// Besides drawing, sets the warning label from the category at the index being drawn,
        /// using cabrillo_assisted as a list parallel to the categories. Since this runs for every
        /// row drawn, the last row painted decides the label. A null _cdef or a short list throws,
        /// and the exception is swallowed.
        /// </summary>
        private void cmbCategory_DrawItem(object sender, DrawItemEventArgs e)
            {
            try
                {
                if (e.Index < 0) return;
                string text = ((System.Windows.Forms.ComboBox)sender).Items[e.Index].ToString();
                Font font = ((Control)sender).Font;
                Brush brush = new SolidBrush(((Control)sender).ForeColor);
                e.DrawBackground();
                e.Graphics.DrawString(text, font, brush, e.Bounds.X, e.Bounds.Y);
                // Shown when assisted entries are enabled for the contest and the drawn category's
                // entry is not "ASSISTED".
                lbUnassistedWarning.Visible = !_cdef.cdata.cabrillo_assisted_disabled && _cdef.cdata.cabrillo_assisted[e.Index] != "ASSISTED";
                }
            catch
                {
                }
            }

        /// <summary>
        /// Plain owner-draw, the same as the overlay, station and class handlers: default
        /// background, then the item text in the control's font and color.
        /// </summary>
        private void cmbMode_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                if (e.Index < 0) return;
                String text = ((System.Windows.Forms.ComboBox)sender).Items[e.Index].ToString();
                Font font = ((Control)sender).Font;
                Brush brush = new SolidBrush(((Control)sender).ForeColor);
                e.DrawBackground();
                e.Graphics.DrawString(text, font, brush, e.Bounds.X, e.Bounds.Y);
            }
            catch
            {
            }
        }

        private void cmbOverlay_DrawItem(object sender, DrawItemEventArgs e)
            {
            try
                {
                if (e.Index < 0) return;
                string text = ((System.Windows.Forms.ComboBox)sender).Items[e.Index].ToString();
                Font font = ((Control)sender).Font;
                Brush brush = new SolidBrush(((Control)sender).ForeColor);
                e.DrawBackground();
                e.Graphics.DrawString(text, font, brush, e.Bounds.X, e.Bounds.Y);
                }
            catch
                {
                }
            }
        private void cmbStation_DrawItem(object sender, DrawItemEventArgs e)
            {
            try
                {
                if (e.Index < 0) return;
                string text = ((System.Windows.Forms.ComboBox)sender).Items[e.Index].ToString();
                Font font = ((Control)sender).Font;
                Brush brush = new SolidBrush(((Control)sender).ForeColor);
                e.DrawBackground();
                e.Graphics.DrawString(text, font, brush, e.Bounds.X, e.Bounds.Y);
                }
            catch
                {
                }
            }
        private void cmbClass_DrawItem(object sender, DrawItemEventArgs e)
            {
            try
                {
                if (e.Index < 0) return;
                string text = ((System.Windows.Forms.ComboBox)sender).Items[e.Index].ToString();
                Font font = ((Control)sender).Font;
                Brush brush = new SolidBrush(((Control)sender).ForeColor);
                e.DrawBackground();
                e.Graphics.DrawString(text, font, brush, e.Bounds.X, e.Bounds.Y);
                }
            catch
                {
                }
            }

        /// <summary>
        /// Fills the DXCC prefix and zones from the entity that matches the callsign. The prefix
        /// and both zones are replaced when the current prefix is unknown or force is set. After
        /// that, a zone that is empty or not all digits is refilled on its own. Zones drop leading
        /// zeros, so "05" becomes "5".
        /// </summary>
        private void UpdateZoneDXCCfromCall(bool force)
            {
            // With no searcher loaded, the lookup yields null and nothing changes.
            DXCC dxcc = _dxccSearcher?.findDXCC(txtCallsign.Text);
            if (dxcc != null)
                {
                //auto suggest DX prefix if empty or invalid
                if (_dxccSearcher.GetDXCC(txtDXCC.Text) == null || force)
                    {
                    txtDXCC.Text = dxcc.MainPrefix;
                    txtITU.Text = dxcc.ITUZone.TrimStart('0');
                    txtCQ.Text = dxcc.CQZone.TrimStart('0');
                    }

                //auto suggest zones if empty or no numeric value
                if (!Regex.IsMatch(txtCQ.Text, "^[0-9]+$") || force)
                    txtCQ.Text = dxcc.CQZone.TrimStart('0');
                if (!Regex.IsMatch(txtITU.Text, "^[0-9]+$") || force)
                    txtITU.Text = dxcc.ITUZone.TrimStart('0');
                }
            }

        /// <summary>
        /// Same zone rule as above, but the entity comes from the prefix typed in the DXCC field
        /// instead of the callsign.
        /// </summary>
        private void UpdateZonesFromPrefix(bool force)
            {
            DXCC dxcc = _dxccSearcher?.GetDXCC(txtDXCC.Text);
            if (dxcc != null)
                {
                //auto suggest zones if empty or no numeric value
                if (!Regex.IsMatch(txtITU.Text, "^[0-9]+$") || force)
                    txtITU.Text = dxcc.ITUZone.TrimStart('0');
                if (!Regex.IsMatch(txtCQ.Text, "^[0-9]+$") || force)
                    txtCQ.Text = dxcc.CQZone.TrimStart('0');
                }
            }

        /// <summary>
        /// Uppercases a plain prefix of 1 to 4 letters or digits, so "ab1" becomes "AB1". For a 2–3
        /// character prefix with a one-letter suffix after a slash, only the prefix part is
        /// uppercased and the suffix is lowercased: "ab1/C" becomes "AB1/c". Any other text is only
        /// trimmed.
        /// </summary>
        private void UpdateDXCCPrefix()
            {
            txtDXCC.Text = txtDXCC.Text.Trim();
            //normalize main prefix
            if (Regex.IsMatch(txtDXCC.Text, "^[A-Za-z0-9]{1,4}$"))
                {
                txtDXCC.Text = txtDXCC.Text.ToUpper();
                }
            //normalize prefix with 5-zone prefix
            else if (Regex.IsMatch(txtDXCC.Text, "^[A-Za-z0-9]{2,3}/[A-Za-z]$"))
                {
                    string[] split = txtDXCC.Text.Split('/');
                if (split.Length == 2)
                    txtDXCC.Text = split[0].ToUpper() + "/" + split[1].ToLower();

                }
            }

        /// <summary>
        /// Accepts the prefix when no searcher is loaded, when the searcher knows it after
        /// normalization, or when it is "-". Otherwise it shows an error, focuses the field and
        /// returns false, which stops btnOK_Click.
        /// </summary>
        private bool ValidateDXCCPrefix()
            {
            //normalize prefix
            UpdateDXCCPrefix();

            //check validity of prefixes after normalization
            if (_dxccSearcher == null || _dxccSearcher.GetDXCC(txtDXCC.Text) != null ||
                        txtDXCC.Text.Trim() == "-")
                {
                return true;
                }
            else
                {
                MessageBox.Show("Unrecognized DXCC entity prefix.\n" +
                                "Please enter a valid primary DXCC prefix in the DXCC field.", "DXCC prefix field error",
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtDXCC.Focus();
                return false;
                }
            }

        /// <summary>
        /// Not forced, so a valid prefix the user typed is kept and only missing or non-numeric
        /// zones are filled.
        /// </summary>
        private void txtCallsign_Leave(object sender, EventArgs e)
            {
            UpdateZoneDXCCfromCall(false);
            }
        /// <summary>
        /// Forced, so leaving the prefix field always overwrites both zones with the entity's zones
        /// whenever the prefix is known.
        /// </summary>
        private void txtDXCC_Leave(object sender, EventArgs e)
            {
            //normalize prefix
            UpdateDXCCPrefix();
            UpdateZonesFromPrefix(true);
            }
        }
    }
