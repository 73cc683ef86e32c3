/*
 * Holds one contest's configuration as public fields with built-in defaults, plus
 * GetDefaultMessages, which builds a DALMSG of CW messages for a given exchange. That method walks
 * cwMessageList in order and takes the first entry whose CFGExchangeFilter regex matches the
 * trimmed exchange. If nothing matches, or the list is empty, it uses this object's cw_message_*
 * and sp_cw_message_* fields instead. In both paths, an empty SP message 1 makes the SP_ set fall
 * back to the *_default fields and to regular messages 2 to 7. Apart from those message fields and
 * cwMessageList, nothing in this class reads the fields, and several arrays have the same length
 * as a sibling array.
 */
using DXLogDAL;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DXLog.net
{
    // Contestconfig Data
    public class ContestConfigData
    {

        /// <summary>
        /// The result comes from exactly one source: the first matching cwMessageList entry, or
        /// else this object's own message fields, never a mix of the two. Within that source, the
        /// SP_ messages are taken whole when SP message 1 is non-empty. When it is empty, they are
        /// rebuilt from the three *_default fields plus regular messages 2 to 7.
        /// </summary>
        public DALMSG GetDefaultMessages(string exchange)
        {
            // A new DALMSG is built on every call, so callers get their own object to change.
            DALMSG retcwmsg = new DALMSG();

            // check filter
            bool defCWMessage = false;

            // With an empty list the loop is skipped, defCWMessage stays false, and the
            // class-level fallback below supplies every message.
            if (this.cwMessageList.Count > 0)
            {
                foreach (CFGDataCWMessage cwm in this.cwMessageList)
                {
                    // The Regex is built anew for each entry on every call. A malformed or null
                    // CFGExchangeFilter throws from the constructor and ends the call. The pattern
                    // is not anchored here, so "^[0-9]+$" matches only an all-digit exchange such
                    // as "14", while a bare "1" matches any exchange containing a 1.
                    Regex rgx = new Regex(cwm.CFGExchangeFilter);

                    // Trim is called on exchange here, so exchange must be non-null whenever the
                    // list has entries; surrounding blanks never affect the match.
                    if (rgx.IsMatch(exchange.Trim()))
                    {
                        // Regular messages 1 to 7, INS and PLUS are copied from the matching entry
                        // in every case; only the SP_ set depends on the check below.
                        retcwmsg.CWMessage1 = cwm.CWMessage1;
                        retcwmsg.CWMessage2 = cwm.CWMessage2;
                        retcwmsg.CWMessage3 = cwm.CWMessage3;
                        retcwmsg.CWMessage4 = cwm.CWMessage4;
                        retcwmsg.CWMessage5 = cwm.CWMessage5;


                        retcwmsg.CWMessage6 = cwm.CWMessage6;
                        retcwmsg.CWMessage7 = cwm.CWMessage7;
                        retcwmsg.CWMessageINS = cwm.CWMessageINS;
                        retcwmsg.CWMessagePLUS = cwm.CWMessagePLUS;

                        // Only an exactly empty SP_CWMessage1 selects the fallback; a null value
                        // does not equal string.Empty and takes the else branch.
                        if (cwm.SP_CWMessage1 == string.Empty)
                        {
                            // In the fallback, SP message 1, INS and PLUS come from the class-wide
                            // *_default fields, while SP messages 2 to 7 repeat the entry's own
                            // regular messages 2 to 7.
                            retcwmsg.SP_CWMessage1 = this.sp_cw_message_1_default;
                            retcwmsg.SP_CWMessage2 = cwm.CWMessage2;
                            retcwmsg.SP_CWMessage3 = cwm.CWMessage3;
                            retcwmsg.SP_CWMessage4 = cwm.CWMessage4;
                            retcwmsg.SP_CWMessage5 = cwm.CWMessage5;
                            retcwmsg.SP_CWMessage6 = cwm.CWMessage6;
                            retcwmsg.SP_CWMessage7 = cwm.CWMessage7;
                            retcwmsg.SP_CWMessageINS = this.sp_cw_message_INS_default;
                            retcwmsg.SP_CWMessagePLUS = this.sp_cw_message_PLUS_default;
                        }
                        else
                        {
                            // A non-empty SP message 1 makes the entry's whole SP_ set win,
                            // including any of messages 2 to 7 that are themselves empty.
                            retcwmsg.SP_CWMessage1 = cwm.SP_CWMessage1;
                            retcwmsg.SP_CWMessage2 = cwm.SP_CWMessage2;
                            retcwmsg.SP_CWMessage3 = cwm.SP_CWMessage3;
                            retcwmsg.SP_CWMessage4 = cwm.SP_CWMessage4;
                            retcwmsg.SP_CWMessage5 = cwm.SP_CWMessage5;
                            retcwmsg.SP_CWMessage6 = cwm.SP_CWMessage6;
                            retcwmsg.SP_CWMessage7 = cwm.SP_CWMessage7;
                            retcwmsg.SP_CWMessageINS = cwm.SP_CWMessageINS;
                            retcwmsg.SP_CWMessagePLUS = cwm.SP_CWMessagePLUS;
                        }

                        // The flag stops the fallback block below from overwriting what was
                        // copied, and the break makes list order the priority: a later entry that
                        // also matches is never looked at.
                        defCWMessage = true;
                        break;
                    }
                }
            }

            // Reached when the list is empty or no filter matched; the same two-step rule is then
            // applied to this object's fields.
            if (!defCWMessage)
            {
                retcwmsg.CWMessage1 = this.cw_message_1;
                retcwmsg.CWMessage2 = this.cw_message_2;
                retcwmsg.CWMessage3 = this.cw_message_3;
                retcwmsg.CWMessage4 = this.cw_message_4;
                retcwmsg.CWMessage5 = this.cw_message_5;
                retcwmsg.CWMessage6 = this.cw_message_6;
                retcwmsg.CWMessage7 = this.cw_message_7;
                retcwmsg.CWMessageINS = this.cw_message_INS;
                retcwmsg.CWMessagePLUS = this.cw_message_PLUS;

                // With every field at its default, sp_cw_message_1 is empty. The result then has
                // SP_CWMessage1 "$MYCALL", SP_CWMessage2 "$RST $EXCHANGE" (copied from
                // cw_message_2), SP_CWMessageINS "$F2$CR" and SP_CWMessagePLUS "$CR".
                if (this.sp_cw_message_1 == string.Empty)
                {
                    retcwmsg.SP_CWMessage1 = this.sp_cw_message_1_default;
                    retcwmsg.SP_CWMessage2 = this.cw_message_2;
                    retcwmsg.SP_CWMessage3 = this.cw_message_3;
                    retcwmsg.SP_CWMessage4 = this.cw_message_4;
                    retcwmsg.SP_CWMessage5 = this.cw_message_5;
                    retcwmsg.SP_CWMessage6 = this.cw_message_6;
                    retcwmsg.SP_CWMessage7 = this.cw_message_7;
                    retcwmsg.SP_CWMessageINS = this.sp_cw_message_INS_default;
                    retcwmsg.SP_CWMessagePLUS = this.sp_cw_message_PLUS_default;
                }
                else
                {
                    // Once sp_cw_message_1 is set, all nine sp_cw_message_* fields are used as
                    // they stand, so any left empty stay empty in the result.
                    retcwmsg.SP_CWMessage1 = this.sp_cw_message_1;
                    retcwmsg.SP_CWMessage2 = this.sp_cw_message_2;
                    retcwmsg.SP_CWMessage3 = this.sp_cw_message_3;
                    retcwmsg.SP_CWMessage4 = this.sp_cw_message_4;
                    retcwmsg.SP_CWMessage5 = this.sp_cw_message_5;
                    retcwmsg.SP_CWMessage6 = this.sp_cw_message_6;
                    retcwmsg.SP_CWMessage7 = this.sp_cw_message_7;
                    retcwmsg.SP_CWMessageINS = this.sp_cw_message_INS;
                    retcwmsg.SP_CWMessagePLUS = this.sp_cw_message_PLUS;
                }

            }


            return retcwmsg;
        }


        // Member Def
        public string ContestGroup = string.Empty;
        public string ContestName = string.Empty;
        public string ContestExch = string.Empty;
        public string ContestRules = string.Empty;
        public string ContestWeb = string.Empty;

        // Logging Basics
        public string[] Bands = { "160", "80", "40", "20", "15", "10" };
        public string[] Modes = { "CW", "SSB" };
        /// <summary>
        /// Has the same two entries as Modes except at index 1, where it holds PH against SSB.
        /// </summary>
        public string[] Cabrillo_Modes = { "CW", "PH" };
        /// <summary>
        /// Starts null, unlike the arrays around it, so a reader must test for null before
        /// indexing. The same holds for every field below that is initialised to null.
        /// </summary>
        public string[] Cabrillo_Modes_uniques = null;
        /// <summary>
        /// Holds the two entries of Modes followed by a third, Mixed.
        /// </summary>
        public string[] Category_Modes = { "CW", "SSB", "Mixed" };

        // Contest basics
        public int contest_first_hour = 0;
        public int contest_first_minute = 0;
        /// <summary>
        /// contest_first_hour, contest_first_minute and contest_length all default to zero.
        /// </summary>
        public int contest_length = 0;

        // Contests with period
        public bool period = false;
        /// <summary>
        /// The period settings default to off, with zero length and number.
        /// </summary>
        public int period_length = 0;
        public int periodNumber = 0;
        public bool period_autoswitch = false;
        public string[] periodModes = null;

        // round off and others
        public bool off_time_round_up = false;
        public bool astrophysics = false;
        public string contest_information = string.Empty;

        // Multiplier bands and custom fields
        public bool cfg_mult = false;
        /// <summary>
        /// All multiplier checks default to off and their error text and regex to empty, so they do
        /// nothing until set.
        /// </summary>
        public bool cfg_mult_mandatory = false;
        public bool cfg_email_mandatory = false;
        public string cfg_mult_errortext = string.Empty;
        public string cfg_mult_rgx_check = string.Empty;
        public bool cfg_mult_dx_allowed = false;
        public bool cfg_mult_slash_allowed = false;
        public bool cfg_mult_slash_ignored = false;
        /// <summary>
        /// Defaults to zero length.
        /// </summary>
        public int custom_mult_length = 0;

        // grid - user fields
        public bool cfg_grid_mandatory = false;
        public string cfg_grid_errortext = string.Empty;
        /// <summary>
        /// Anchored, case-sensitive pattern for exactly six characters: two letters A to R, two
        /// digits, then two letters A to X. "JN58TD" matches, while "jn58td" and the four-character
        /// "JN58" do not.
        /// </summary>
        public string cfg_grid_rgx_check = @"^[A-R][A-R][0-9][0-9][A-X][A-X]$";

        // custom fields
        public bool cfg_state_mandatory = false;
        public string cfg_state_errortext = string.Empty;
        /// <summary>
        /// cfg_state_rgx_check and cfg_power_rgx_check start empty, unlike the grid pattern, which
        /// has a default.
        /// </summary>
        public string cfg_state_rgx_check = string.Empty;
        public bool cfg_mydxcc_mandatory = false;
        public string cfg_mydxcc_errortext = string.Empty;
        public bool cfg_power_mandatory = false;
        public string cfg_power_errortext = string.Empty;
        public string cfg_power_rgx_check = string.Empty;
        public bool cfg_opname_mandatory = false;
        public string cfg_opname_errortext = string.Empty;
        public bool cfg_cqzone_mandatory = false;
        public string cfg_cqzone_errortext = string.Empty;
        public bool cfg_ituzone_mandatory = false;
        public string cfg_ituzone_errortext = string.Empty;

        // Mult definition
        public bool own_mult_valid = false;

        // Rule check
        public string double_qso = "PER_BAND";
        /// <summary>
        /// double_qso defaults to "PER_BAND" and mult_sum to "ALL". Like the other mode strings
        /// here, these are plain text values compared as written.
        /// </summary>
        public string mult_sum = "ALL";
        public int double_qso_minute_difference = 0;
        public int double_qso_rule_duration = 0;
        public int min_valid_qso_difference = 0;
        /// <summary>
        /// double_qso_mode_check defaults to "PER_MODE"; the two mode_group arrays start null.
        /// </summary>
        public string double_qso_mode_check = "PER_MODE";
        public string[] mode_group = null;
        public string[] mode_group_uniques = null;

        // qso numbering
        public string qso_number = string.Empty;
        /// <summary>
        /// NumberServer switches on cdata.qso_number with the cases PER_PERIOD, PER_BAND, PER_MODE
        /// and their combinations. The empty default for qso_number matches none of them and so
        /// yields the single counter key ALL there.
        /// </summary>
        public string[] qso_number_category = null;

        // Points
        public string cfg_mult_from;
        public string cfg_state_from;
        /// <summary>
        /// Defaults to "CALC".
        /// </summary>
        public string points_type = "CALC";

        // initial serial number
        public string initial_serial_number = string.Empty;

        // sprint rules
        public bool sprint_logic_allowed = false;

        // edi file export
        public bool edi_ctosc_per_band = true;
        /// <summary>
        /// Declared without an initialiser, so it is null until set. The same is true of
        /// cfg_mult_from, cfg_state_from, cabrillo_line, cabrillo_qtc_line, score_band_group and
        /// score_mode_group.
        /// </summary>
        public string[] EDIBands;

        // selfspotting allowed
        public bool self_spot_allowed = false;

        // point calc first fields
        public string first_prev_rcvd = "000";
        /// <summary>
        /// Kept as strings so the three leading zeros of "000" survive; all four first_prev_*
        /// fields share that default.
        /// </summary>
        public string first_prev_recinfo = "000";
        public string first_prev_recinfo2 = "000";
        public string first_prev_recinfo3 = "000";

        // min off time
        public int min_off_time = 30;

        // dxcc and scp database methods
        public string dxcc_db_type = "CTY";
        /// <summary>
        /// dxcc_db_type defaults to "CTY" with file name "cty.dat", and masterscp_db_type to
        /// "MASTER" with "master.scp".
        /// </summary>
        public string dxcc_db_filename = "cty.dat";
        public bool dxcc_db_use_arrl_list = false;
        public string masterscp_db_type = "MASTER";
        public string masterscp_db_filename = "master.scp";
        /// <summary>
        /// Five separate DBFileDef objects are created here. dbFileDefBackup gets five more of its
        /// own, so changing dbFileDef[0] leaves dbFileDefBackup[0] untouched.
        /// </summary>
        public DBFileDef[] dbFileDef = { new DBFileDef(), new DBFileDef(), new DBFileDef(), new DBFileDef(), new DBFileDef() };
        public DBFileDef[] dbFileDefBackup = { new DBFileDef(), new DBFileDef(), new DBFileDef(), new DBFileDef(), new DBFileDef() };
        public string warning_file = string.Empty;
        /// <summary>
        /// A one-element array holding "NO".
        /// </summary>
        public string[] scp_database_disable = { "NO" };

        // ADIF lookup
        public List<ADIFKeys> adifKeysList = new List<ADIFKeys>();

        // continent list
        public string[] continent_list = { "EU", "NA", "SA", "AS", "AF", "OC" };


        // Mult 1
        public string mult1_type = string.Empty;
        public bool mult1_no_alert = false;
        public string mult1_fx = string.Empty;
        public string mult1_count = string.Empty;
        public bool mult1_add_dxcc = false;
        public string mult1_field = string.Empty;
        /// <summary>
        /// Starts as an empty list, not null, so it can be iterated or added to at once. The same
        /// holds for the other display and extract lists, adifKeysList, rgxGuessDB and
        /// cwMessageList.
        /// </summary>
        public List<string[]> mult1_display = new List<string[]>();
        /// <summary>
        /// mult1_showerror, mult2_showerror and mult3_showerror all default to true, and the
        /// *_no_alert flags to false.
        /// </summary>
        public bool mult1_showerror = true;
        /// <summary>
        /// Each multiplier has its own array holding the same six values as continent_list, so
        /// editing one list does not change the others.
        /// </summary>
        public string[] mult1_continent_list = { "EU", "NA", "SA", "AS", "AF", "OC" };

        // Mult 2
        public string mult2_type = string.Empty;
        public bool mult2_no_alert = false;
        public string mult2_fx = string.Empty;
        public string mult2_count = string.Empty;
        public bool mult2_add_dxcc = false;
        public string mult2_field = string.Empty;
        public List<string[]> mult2_display = new List<string[]>();
        public bool mult2_showerror = true;
        /// <summary>
        /// Separate copy of the six continent codes for multiplier 2.
        /// </summary>
        public string[] mult2_continent_list = { "EU", "NA", "SA", "AS", "AF", "OC" };

        // Mult 3
        public string mult3_type = string.Empty;
        public bool mult3_no_alert = false;
        public string mult3_fx = string.Empty;
        public string mult3_count = string.Empty;
        public bool mult3_add_dxcc = false;
        public string mult3_field = string.Empty;
        public List<string[]> mult3_display = new List<string[]>();
        public bool mult3_showerror = true;
        /// <summary>
        /// Separate copy of the six continent codes for multiplier 3.
        /// </summary>
        public string[] mult3_continent_list = { "EU", "NA", "SA", "AS", "AF", "OC" };

        // dxc and callsign extract
        public List<string[]> dxc_comment_extract = new List<string[]>();
        public List<string[]> callsign_extract = new List<string[]>();

        // other things
        public int mult1_bonus = 0;
        public int mult2_bonus = 0;
        /// <summary>
        /// All three multiplier bonuses default to zero.
        /// </summary>
        public int mult3_bonus = 0;
        public bool slash_multiple_qsos = false;
        public bool TreatR2asRunInM1 = false;

        // cabrillo
        public string cabrillo_contest_name = string.Empty;
        /// <summary>
        /// cabrillo_export_type defaults to "ALL"; the three default recinfo strings start empty.
        /// </summary>
        public string cabrillo_export_type = "ALL";
        public string cabrillo_def_recinfo = string.Empty;
        public string cabrillo_def_recinfo2 = string.Empty;
        public string cabrillo_def_recinfo3 = string.Empty;
        public bool cabrillo_assisted_disabled = false;
        public string[] cabrillo_line;
        public string[] cabrillo_qtc_line;

        // cabrillo dynamic columns
        public string cabrillo_location_field = string.Empty;
        public string cabrillo_club_field = string.Empty;

        // livescore
        public string[] livescore_rtc_sent_exchange = null;



        // qtc
        public bool qtc_enabled = false;
        public string qtc_send_enabled = @"!SOURCE->CONT:^EU$";
        /// <summary>
        /// qtc_send_enabled and qtc_recv_enabled hold the same text, except that the send value
        /// begins with "!". qtc_send_rgx and qtc_recv_rgx differ the same way, with the "!" on the
        /// receive value instead. All four strings are unused while qtc_enabled is false.
        /// </summary>
        public string qtc_recv_enabled = @"SOURCE->CONT:^EU$";
        public string qtc_send_rgx = @"DEST->CONT:^EU$";
        public string qtc_recv_rgx = @"!DEST->CONT:^EU$";

        // override invalid qso message
        public string[] override_invalid_qso_message = null;

        // scoring and displaying
        public string score = "BY_BAND";
        /// <summary>
        /// Five default columns, listed in this order.
        /// </summary>
        public string[] score_display = { "BAND", "QSO", "DUP", "MULT1(MULT)", "POINTS" };
        public string[] score_band_group;
        public string[] score_mode_group;
        public string score_total = string.Empty;
        public string score_total_fx = string.Empty;
        public bool MultiSingle_Rule10_Enabled = true;
        public bool Multisingle_Rule10_For_Mult = true;
        public bool MultiTwo_Rule10_Enabled = false;
        /// <summary>
        /// MultiSingle_Rule10_Minutes defaults to 10, with the check mode "PER_BAND".
        /// </summary>
        public int MultiSingle_Rule10_Minutes = 10;
        public string MultiSingle_Rule10_CheckMode = "PER_BAND";

        public bool MultiOp_BandChangeCounter_Enabled = true;
        /// <summary>
        /// Each of the four MultiOp_BandChanges_* arrays starts with one element, and the value
        /// here is 8. The three string arrays below hold "R", "MULTI-OP" and "TWO".
        /// </summary>
        public int[] MultiOp_BandChanges_Allowed = { 8 };
        public string MultiOp_BandChanges_CheckMode = "PER_BAND";
        public string[] MultiOp_BandChanges_Type = { "R" };
        public string[] MultiOp_BandChanges_CBR_Categories = { "MULTI-OP" };
        public string[] MultiOp_BandChanges_CBR_Transmitters = { "TWO" };

        /// <summary>
        /// StatsType defaults to "DEFAULT"; display_mode_grouping starts null.
        /// </summary>
        public string StatsType = "DEFAULT";
        public string[] display_mode_grouping = null;
        public bool display_time_on_per_mode = false;
        public bool display_last_mode_change = false;

        #region general qso fields
        // Period field
        public bool field_period_visible = false;
        /// <summary>
        /// Defaults to the one-letter name "P".
        /// </summary>
        public string field_period_name = "P";

        // Mode field
        public bool field_mode_visible = false;
        public bool field_mode_visible_if_mixed = false;
        public string field_mode_name = "Mode";

        // Nr field
        public bool field_nr_visible = false;

        // Sent fields
        public bool field_sent_visible = true;
        public string[] field_nr_hidden_dxcc = null;
        /// <summary>
        /// field_nr_hidden_dxcc and field_nr_hidden_rgx both start null.
        /// </summary>
        public string[] field_nr_hidden_rgx = null;

        // RST fields
        public bool field_rst_visible = true;

        // Displayed Rcvd
        public int field_displayed_exchange = 0;

        // Rcvd (=exchange) field definition
        public bool field_rcvd_numeric = false;
        public bool field_rcvd_mandatory = false;
        /// <summary>
        /// The Rcvd group names its check field field_rcvd_check_format_fx, with the words in a
        /// different order from the recinfo groups' field_recinfo*_format_check_fx.
        /// </summary>
        public string field_rcvd_name = "Rcvd";
        public bool field_rcvd_copy = false;
        public string field_rcvd_copy_fx = string.Empty;
        public string field_rcvd_format_fx = string.Empty;
        public string field_rcvd_check_format_fx = string.Empty;
        public string field_rcvd_default_value = string.Empty;
        public string[] field_rcvd_copy_exc_dxcc = null;
        public string[] field_rcvd_copy_exc_rgx = null;
        public string[] field_rcvd_exc_check_dxcc = null;
        public string[] field_rcvd_rgx_check = null;
        public string[] field_rcvd_fx_check = null;
        public string[] field_rcvd_mandatory_rgx_exception = null;
        public string field_rcvd_type = string.Empty;
        public int field_rcvd_min_length = 0;
        /// <summary>
        /// Rcvd accepts up to 10 characters by default, while each recinfo group defaults to 6 and
        /// the Mult field to 5; all minimum lengths default to 0.
        /// </summary>
        public int field_rcvd_max_length = 10;
        public bool field_rcvd_slash_allowed = false;

        // RecInfo
        public int field_recinfo_visible_flag = 0;
        /// <summary>
        /// RecInfo, RecInfo2 and RecInfo3 each declare the same sixteen members with the same
        /// defaults, so a new setting usually has to be added to all three.
        /// </summary>
        public string field_recinfo_name = string.Empty;
        public string field_recinfo_rgx_sel_pos = string.Empty;
        public bool field_recinfo_numeric = false;
        public bool field_recinfo_mandatory = false;
        public string[] field_recinfo_mandatory_rgx_exception = null;
        public string field_recinfo_type = string.Empty;
        public bool field_recinfo_copy = false;
        public string field_recinfo_format_fx = string.Empty;
        public string field_recinfo_format_check_fx = string.Empty;
        public string[] field_recinfo_copy_rgx_exception = null;
        public string field_recinfo_rgx_check = string.Empty;
        public string field_recinfo_fx_check = string.Empty;
        public int field_recinfo_min_length = 0;
        /// <summary>
        /// Defaults to a 6-character maximum.
        /// </summary>
        public int field_recinfo_max_length = 6;
        public bool field_recinfo_slash_allowed = false;

        // RecInfo2
        public int field_recinfo2_visible_flag = 0;
        public string field_recinfo2_name = string.Empty;
        public string field_recinfo2_rgx_sel_pos = string.Empty;
        public bool field_recinfo2_numeric = false;
        public bool field_recinfo2_mandatory = false;
        public string[] field_recinfo2_mandatory_rgx_exception = null;
        public string field_recinfo2_type = string.Empty;
        public bool field_recinfo2_copy = false;
        public string field_recinfo2_format_fx = string.Empty;
        public string field_recinfo2_format_check_fx = string.Empty;
        public string[] field_recinfo2_copy_rgx_exception = null;
        public string field_recinfo2_rgx_check = string.Empty;
        public string field_recinfo2_fx_check = string.Empty;
        public int field_recinfo2_min_length = 0;
        /// <summary>
        /// Defaults to a 6-character maximum, as in the first recinfo group.
        /// </summary>
        public int field_recinfo2_max_length = 6;
        public bool field_recinfo2_slash_allowed = false;

        // RecInfo3
        public int field_recinfo3_visible_flag = 0;
        public string field_recinfo3_name = string.Empty;
        public string field_recinfo3_rgx_sel_pos = string.Empty;
        public bool field_recinfo3_numeric = false;
        public bool field_recinfo3_mandatory = false;
        public string[] field_recinfo3_mandatory_rgx_exception = null;
        public string field_recinfo3_type = string.Empty;
        public bool field_recinfo3_copy = false;
        public string field_recinfo3_format_fx = string.Empty;
        public string field_recinfo3_format_check_fx = string.Empty;
        public string[] field_recinfo3_copy_rgx_exception = null;
        public string field_recinfo3_rgx_check = string.Empty;
        public string field_recinfo3_fx_check = string.Empty;
        public int field_recinfo3_min_length = 0;
        /// <summary>
        /// Defaults to a 6-character maximum, as in the other recinfo groups.
        /// </summary>
        public int field_recinfo3_max_length = 6;
        public bool field_recinfo3_slash_allowed = false;

        // Pts fields
        public bool field_pts_visible = true;
        public string field_pts_name = "Pts";

        // Mult Field
        public string field_mult_name = "Mult";
        public bool field_mult_visible = true;
        /// <summary>
        /// Defaults to a 5-character maximum.
        /// </summary>
        public int field_mult_max_length = 5;

        // AZ Field
        public bool field_az_visible = false;

        // Station fields
        public bool field_stn_visible = false;
        #endregion

        // additional
        public string[] field_rst_3rd_letter = null;
        public bool field_rcvd_grid_check = false;
        public bool field_callsign_grid_check = false;
        public bool db_scp_from_exchange = false;

        // Windows
        public bool[] windows_cml_enabled = new bool[3];
        /// <summary>
        /// Every windows_cml_* array has three slots, one per index 0 to 2. The new bool[3] arrays
        /// start all false, and the string arrays start with three empty strings.
        /// </summary>
        public string[] windows_cml_name = { string.Empty, string.Empty, string.Empty };
        public string[] windows_cml_data = { string.Empty, string.Empty, string.Empty };
        public string[] windows_cml_list_fx = { string.Empty, string.Empty, string.Empty };
        public bool[] windows_cml_show_group = new bool[3];
        public bool[] windows_cml_resizable = new bool[3];
        /// <summary>
        /// Both labels-per-row arrays start at -1 in all three slots.
        /// </summary>
        public int[] windows_cml_labels_in_row = { -1, -1, -1 };
        public int[] windows_cml_all_labels_in_row = { -1, -1, -1 };

        // Windows Cont not shown
        public string[][] windows_cml_hidden_cont = new string[3][];
        /// <summary>
        /// new string[3][] creates only the outer array, so each of the three inner arrays stays
        /// null until assigned. The matching *_flag arrays start false.
        /// </summary>
        public bool[] windows_cml_hidden_cont_flag = new bool[3];

        // Windows DXCC not shown
        public string[][] windows_cml_hidden_dxcc = new string[3][];
        /// <summary>
        /// The DXCC lists behave the same way: the outer array has three slots, and each inner
        /// array is null until assigned.
        /// </summary>
        public bool[] windows_cml_hidden_dxcc_flag = new bool[3];

        // Windows WKD Grid
        public bool windows_wkd_grid_enabled = false;

        // Windows WKD DXCC
        public bool windows_wkd_dxcc_enabled = false;
        public string[] windows_wkd_dxcc_hidden_cont = null;
        public bool windows_wkd_dxcc_hidden_cont_flag = false;
        public string[] windows_wkd_dxcc_hidden_dxcc = null;
        public bool windows_wkd_dxcc_hidden_dxcc_flag = false;
        public string[] windows_wkd_dxcc_show_only_cont = null;
        public string[] windows_wkd_dxcc_hide_dxcc = null;
        /// <summary>
        /// Starts null, like the other WKD DXCC lists above.
        /// </summary>
        public Dictionary<string, string> windows_wkd_dxcc_cont_filter = null;

        // Windows WKD Prefix
        public bool windows_wkd_pfx_enabled = false;
        public string[] windows_wkd_pfx_hidden_cont = null;
        public bool windows_wkd_pfx_hidden_cont_flag = false;
        public string[] windows_wkd_pfx_hidden_dxcc = null;
        public bool windows_wkd_pfx_hidden_dxcc_flag = false;
        public string windows_wkd_pfx_data = string.Empty;

        // Windows On4KST
        public bool windows_ON4KST_enabled = false;

        // On4KST
        public List<RGXGuessDB> rgxGuessDB = new List<RGXGuessDB>();

        // Member details
        public string[] categories = { "Single operator, assisted", "Single operator", "Multi-operator, single transmitter", "Multi-operator, two transmitters", "Multi-operator, multi-transmitter", "Checklog" };
        /// <summary>
        /// selfspotallowed starts as {"NO"} and selfspotmodes as {"ALL"}. selfspotminperiod
        /// defaults to 0 and selfspotperradio to true.
        /// </summary>
        public string[] selfspotallowed = { "NO" };
        public int selfspotminperiod = 0;
        public bool selfspotperradio = true;
        public string[] selfspotmodes = { "ALL" };
        public string[] overlay = { "---", "Classic", "Rookie", "Tribander/Single element", "Youth", "Novice/Tech", "YL" };
        public string[] overlay_assisted = { "YES" };
        /// <summary>
        /// Eleven station labels, matching the eleven entries of cabrillo_station.
        /// </summary>
        public string[] station = { "Fixed", "Distributed", "Headquarter", "Explorer", "Mobile", "Portable", "Rover", "Rover-Limited", "Rover-Unlimited", "Expedition", "School" };
        public string[] cclass = { "High", "Low", "QRP" };


        // cabrillo header
        public string[] cabrillo_operator = { "SINGLE-OP", "SINGLE-OP", "MULTI-OP", "MULTI-OP", "MULTI-OP", "CHECKLOG" };
        /// <summary>
        /// cabrillo_operator, cabrillo_transmitter, cabrillo_assisted and cabrillo_band each hold
        /// six entries, the same count as categories. For example, index 3 reads MULTI-OP, TWO,
        /// ASSISTED and ALL beside "Multi-operator, two transmitters", and index 1 reads SINGLE-OP,
        /// ONE, NON-ASSISTED and AUTO beside "Single operator".
        /// </summary>
        public string[] cabrillo_transmitter = { "ONE", "ONE", "ONE", "TWO", "UNLIMITED", "UNLIMITED" };
        public string[] cabrillo_assisted = { "ASSISTED", "NON-ASSISTED", "ASSISTED", "ASSISTED", "ASSISTED", "ASSISTED" };
        /// <summary>
        /// Seven entries, like overlay. The empty first string stands beside overlay's "---".
        /// </summary>
        public string[] cabrillo_overlay = { "", "CLASSIC", "ROOKIE", "TB-WIRES", "YOUTH", "NOVICE-TECH", "YL" };
        /// <summary>
        /// Eleven entries, like station. For example, "Headquarter" at index 2 sits beside "HQ"
        /// here.
        /// </summary>
        public string[] cabrillo_station = { "FIXED", "DISTRIBUTED", "HQ", "EXPLORER", "MOBILE", "PORTABLE", "ROVER", "ROVER-LIMITED", "ROVER-UNLIMITED", "EXPEDITION", "SCHOOL" };
        /// <summary>
        /// Three entries, like cclass: HIGH, LOW and QRP beside High, Low and QRP.
        /// </summary>
        public string[] cabrillo_power = { "HIGH", "LOW", "QRP" };
        public string[] cabrillo_band = { "AUTO", "AUTO", "ALL", "ALL", "ALL", "ALL" };
        /// <summary>
        /// cabrillo_time and cabrillo_location start null.
        /// </summary>
        public string[] cabrillo_time = null;
        public string[] cabrillo_location = null;

        // livescore
        public string livescore_contest_name = null;
        /// <summary>
        /// All livescore settings start null.
        /// </summary>
        public string[] livescore_operator = null;
        public string[] livescore_power = null;
        public string[] livescore_transmitter = null;
        public string[] livescore_assisted = null;
        public string[] livescore_mode = null;
        public string[] livescore_band = null;
        public string[] livescore_category_modes = null;
        public string[] livescore_mult = null;

        // cw standard messages
        public string cw_message_1 = @"CQ $MYCALL $MYCALL TEST";
        /// <summary>
        /// cw_message_1 to cw_message_7, INS and PLUS are the fallback set that GetDefaultMessages
        /// copies when no cwMessageList filter matches. Messages 2 to 7 also feed the SP_ fallback.
        /// </summary>
        public string cw_message_2 = @"$RST $EXCHANGE";
        public string cw_message_3 = @"$EXCHANGE";
        public string cw_message_4 = @"$MYCALL";
        public string cw_message_5 = @"$LOGGEDCALL";
        public string cw_message_6 = @"AGN?";
        public string cw_message_7 = @"?";
        public string cw_message_INS = @"$F2";
        public string cw_message_PLUS = @"$CORRECT TU $CR $MYCALL";

        // special cw standard messages for double qso
        public string sp_cw_message_1_default = @"$MYCALL";
        /// <summary>
        /// Read only when the chosen SP message 1 is empty. These three supply SP message 1, INS
        /// and PLUS in that case.
        /// </summary>
        public string sp_cw_message_INS_default = @"$F2$CR";
        public string sp_cw_message_PLUS_default = @"$CR";

        /// <summary>
        /// All nine sp_cw_message_* fields start empty, so by default GetDefaultMessages takes the
        /// fallback path for SP_ messages.
        /// </summary>
        public string sp_cw_message_1 = string.Empty;
        public string sp_cw_message_2 = string.Empty;
        public string sp_cw_message_3 = string.Empty;
        public string sp_cw_message_4 = string.Empty;
        public string sp_cw_message_5 = string.Empty;
        public string sp_cw_message_6 = string.Empty;
        public string sp_cw_message_7 = string.Empty;
        public string sp_cw_message_INS = string.Empty;
        public string sp_cw_message_PLUS = string.Empty;

        // cwmessagelist
        public List<CFGDataCWMessage> cwMessageList = new List<CFGDataCWMessage>();

    }
}
