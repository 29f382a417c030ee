/*
 * Shows one window where the user picks two card ranks, a suited flag and an opponent count, and
 * reads a rank and a percentage from a hidden table loaded from a CSV file. The constructor stores
 * per-thread settings, then calls initialize to build every control and register the handlers in
 * htSubs. It then calls __main_app_start, which sets up the table, sorts it by the opponents
 * column, runs the first lookup and shows the form, and finally runs the message loop. The
 * selection handlers share the var__main_fromapp flag, which stops them from reacting to index
 * changes made by code. ShowError and CloseProgram both work from the htControls registry.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.Reflection;
using Dbasic.EnhancedControls;
using System.Text;
using System.Globalization;
using Timer = System.Windows.Forms.Timer;

namespace Dbasic {
	/// <summary>
	/// Holds the runtime state (comparers, control registry, handler table, stream table), the
	/// form's controls and all handler methods in one instance; the constructor builds and runs the
	/// whole program.
	/// </summary>
	public class b4p {
		/// <summary>
		/// en-US with user overrides turned off, so every double.Parse and ToString in this class
		/// reads and writes "." as the decimal separator whatever the device locale is.
		/// </summary>
		public static CultureInfo cul = new CultureInfo("en-US",false);
		public CEnhancedForm mainForm, shownForm;
		public CEnhancedObject CEnhancedObject;
		public CaseInsensitiveComparer caseNotCompare;
		public Comparer caseCompare;
		public CCompareNumbers numbersCompare;
		/// <summary>
		/// Maps handler names to delegates; Hashtable.Add throws on a duplicate key, so initialize
		/// can run only once per instance.
		/// </summary>
		public Hashtable htSubs = new Hashtable();
		/// <summary>
		/// Registry of every created control keyed by its name; ShowError scans it for timers and
		/// CloseProgram disposes its entries.
		/// </summary>
		public CHtControls htControls = new CHtControls();
		public Color transColor = Color.Violet;
		public SolidBrush foreBrush = new SolidBrush(Color.Violet);
		/// <summary>
		/// Once true, ShowError returns at once without showing a dialog; set when the user
		/// declines to continue or when CloseProgram runs.
		/// </summary>
		public bool quitFlag = false;
		public ASCIIEncoding ae = new ASCIIEncoding();
		/// <summary>
		/// Shared by all instances; fixX scales the table column widths in __main_app_start (50 *
		/// fixX pixels each).
		/// </summary>
		public static double scaleX = 1, scaleY = 1, fixX = 1, fixY = 1;
		public static bool autoScale = false;
		public string sender = "";
		public Hashtable htStreams = new Hashtable();
		private Other Other;
		public string dateFormat, timeFormat, b4pdir;
		/// <summary>
		/// Kept as the text "true" or "false" so the constructor can turn it into a bool with
		/// bool.Parse.
		/// </summary>
		public static String cPPC;
		public Thread tdRunning;
        public Exception lastError;
        private string[] var__main_args;
        CEnhancedForm __main_form1;
        CEnhancedTable __main_hands;
        CEnhancedLabel __main_label9;
        CEnhancedLabel __main_label8;
        CEnhancedLabel __main_label7;
        CEnhancedLabel __main_label6;
        CEnhancedLabel __main_label5;
        CEnhancedLabel __main_chance;
        CEnhancedLabel __main_rank;
        CEnhancedLabel __main_label4;
        CEnhancedLabel __main_label3;
        CEnhancedLabel __main_label2;
        CEnhancedNumUpDown __main_opponents;
        CEnhancedCheckBox __main_suited;
        CEnhancedCombo __main_card2;
        CEnhancedCombo __main_card1;
        CEnhancedLabel __main_label1;
        /// <summary>
        /// Guard flag: while true, both card selection handlers return at once, so an index set by
        /// code does not start another round of adjustment and lookup.
        /// </summary>
        private bool var__main_fromapp;

		/// <summary>
		/// The constructor does all the work, including the message loop, so Main returns only when
		/// the loop ends or loading fails.
		/// </summary>
		static void Main(string[] args) {
			new b4p(args);
		}			

		/// <summary>
		/// Every handler returns a string (always "" here); del0 fits handlers with no arguments
		/// and del2 fits the selection handlers, which take an index and a value as strings.
		/// </summary>
		public delegate string del0();
		public delegate string del1(string a);
		public delegate string del2(string a, string b);
		public delegate string del3(string a, string b, string c);

		/// <summary>
		/// Sends the event registration to the control itself when it implements IEnhancedControl;
		/// otherwise CEnhancedObject receives the raw control object together with its name.
		/// </summary>
		private void AddRuntimeEvent(string name, string eventName, string subName){
			if (htControls[name] is IEnhancedControl){
				((IEnhancedControl)htControls[name]).AddRunTimeEvent(eventName, subName);
			} else {
                CEnhancedObject.AddRunTimeEvent(htControls[name], name, eventName, subName);
			}
		}
		/// <summary>
		/// Plain string equality, except that "" and "0" also count as equal in either order; ("",
		/// "0") and ("0", "") are true, but ("1", "01") is false because nothing is parsed as a
		/// number.
		/// </summary>
		public bool CompareEqual(string lSide, string rSide){
			if ((lSide == "" && rSide == "0") || (lSide == "0" && rSide == ""))
				return true;
			else
				return (lSide == rSide);
		}
		/// <summary>
		/// One-sided form of CompareEqual: only an empty left side matches a "0" right side; ("0",
		/// "") is false.
		/// </summary>
		public bool LCompareEqual(string lSide, string rSide){
			if (lSide == "" && rSide == "0")
				return true;
			else
				return (lSide == rSide);
		}
		/// <summary>
		/// Mirror of LCompareEqual: only a "0" left side matches an empty right side; ("", "0") is
		/// false.
		/// </summary>
		public bool RCompareEqual(string lSide, string rSide){
			if (lSide == "0" && rSide == "")
				return true;
			else
				return (lSide == rSide);
		}
		/// <summary>
		/// Returns true when the program is quitting, either because quitFlag was already set or
		/// because the user answered No, and false when it should continue; the callers in this
		/// class ignore the result.
		/// </summary>
		public bool ShowError(Exception ex, string subName){
			// Resets the cursor so a wait cursor does not stay over the error dialog.
			Cursor.Current = Cursors.Default;
			if (quitFlag) return true;
			// Enabled timers are stopped while the dialog is open so their ticks cannot raise more
			// errors behind it; only the timers stopped here are restarted afterwards.
			ArrayList pausedTimers = new ArrayList();
			object o;
			foreach (DictionaryEntry e in htControls){
				o = e.Value;
				if (o is Timer)
					if (((Timer)o).Enabled) {
						((Timer)o).Enabled = false;
						pausedTimers.Add(o);
					}
			}
			// Yes is the default button; No sets quitFlag first, so any later errors raised while
			// the form closes are dropped silently.
			if (MessageBox.Show("An error occurred on sub " + subName + ".\r\n\r\n" + ex.Message + "\r\nContinue?", "Basic4ppc", MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1) == DialogResult.No) {
				quitFlag = true;
				// The null check skips the close when no main form has been recorded.
				if (mainForm != null) mainForm.Close();
				return true;
			}
			// Reached only on Yes; on No the paused timers stay disabled.
			foreach (Timer t in pausedTimers) t.Enabled = true;
			return false;
		}		
		/// <summary>
		/// Order matters: the helper objects and thread data come first, and initialize must create
		/// the controls before __main_app_start uses them. The try block also covers
		/// Application.Run, so an exception that escapes the running program shows the loading
		/// error box too.
		/// </summary>
		public b4p(string[] args){
			try {
				this.CEnhancedObject = new CEnhancedObject(this);
				this.Other = new Other(this);
				dateFormat = "MM/dd/yyyy";
				timeFormat = "HH:mm";
				tdRunning = Thread.CurrentThread;
				// CodeBase is a URI; GetDirectoryName returns it in a form such as "file:\C:\app",
				// so the next step strips the six-character "file:\" prefix.
				b4pdir = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase);
				cPPC = "true";
				// cPPC stays "true" unless the prefix is present and the platform is not Windows
				// CE; for example, the desktop path "file:\C:\app" becomes "C:\app" and cPPC
				// becomes "false".
				if (b4pdir.StartsWith("file:\\")) {
					b4pdir = b4pdir.Remove(0, 6);
					if (System.Environment.OSVersion.Platform != PlatformID.WinCE) cPPC = "false";
				}
				// Named slots are local to each thread, so only code running on this thread can
				// read these values back by slot name.
				Thread.SetData(Thread.GetNamedDataSlot("cPPC"),bool.Parse(cPPC));
				Thread.SetData(Thread.GetNamedDataSlot("optimized"),true);
				Thread.SetData(Thread.GetNamedDataSlot("b4p"),this);
				Thread.SetData(Thread.GetNamedDataSlot("version"),6.9);
				this.var__main_args = args;
				// Set before initialize so it is already true while the controls are being
				// created.
				autoScale = true;
				initialize();
				_globals();
				__main_app_start();
				if (shownForm != null) {
					Application.Run(shownForm);
				}
			}
			catch (Exception ex) {
				MessageBox.Show("Error loading program.\n" + ex.Message, "Basic4ppc", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}
		/// <summary>
		/// No global variables are declared, so this only returns "".
		/// </summary>
		private string _globals() {
			
			return "";
		}
        /// <summary>
        /// An exception at any step goes to ShowError and skips the remaining steps, including
        /// showing the form, but the method still returns "".
        /// </summary>
        private string __main_app_start() {
            string for_g_counter_0; double for_e_index_0; double for_e_start_0; double for_e_end_0;
            
            try {
                // Maximum and Value (both 9) are set in initialize, so together with this minimum
                // the opponents range is 1 to 9.
                __main_opponents.Minimum=1;
                // Raised around the two SelectedIndex writes so the card handlers return at once
                // instead of running a lookup before the table has columns or data.
                this.var__main_fromapp=true;
                __main_card1.SelectedIndex=0;
                __main_card2.SelectedIndex=0;
                this.var__main_fromapp=false;
                // Column layout: "Hands" (string) first, then double columns named "1" to "9", one
                // for each opponent count; the CSV loaded below has to match this order.
                __main_hands.AddCol( typeof(string), "Hands", ((int)(50*fixX)), false);
                // The loop keeps its counter as a culture-formatted string beside a double; the
                // string supplies the column names "1" to "9", and the loop stops when the double
                // reaches 10.
                for_g_counter_0 = "1";
                for_e_start_0 = for_g_counter_0 == "" ? 0d: double.Parse(for_g_counter_0, cul);
                for_e_end_0 = 9;
                for (  for_e_index_0 = for_e_start_0;  for_e_index_0 <= for_e_end_0;  for_g_counter_0 = (for_e_index_0 = for_e_index_0+1).ToString(cul)) {
                    __main_hands.AddCol( typeof(double), (for_g_counter_0), ((int)(50*fixX)), false);
                }
                // Relative file name, so it is resolved against the process's current directory.
                __main_hands.LoadCSV( "Full Starting Hands.csv", ',', true, false);
                // A DataView sort string holding only a column name sorts ascending, so with Value
                // 9 the rows are ordered by column "9" from lowest to highest.
                __main_hands.dataTable.DefaultView.Sort=__main_opponents.Value.ToString(cul);
                // Runs before the form is shown so the rank and chance labels reflect the default
                // selections.
                __main_lookup();
                __main_form1.show();
            }
            
            catch(Exception err) {
                ShowError(err, "_main_app_start");
            }
            
            return "";
        }
        
        /// <summary>
        /// Builds a key from the two selected ranks, then scans the sorted view row by row for a
        /// row whose Hands cell equals the key. It writes the rank and chance of the first match;
        /// if no row matches, both labels keep their earlier text.
        /// </summary>
        private string __main_lookup() {
            string var__main_hand_string; string var__main_value; string var__main_value2; string for_g_counter_0; double for_e_index_0; double for_e_start_0; double for_e_end_0;
            var__main_hand_string = "";
            var__main_value = "";
            var__main_value2 = "";
            
            try {
                // A SelectedIndex of -1 would throw here; the exception is caught below and
                // reported through ShowError.
                var__main_value=__main_card1.Items[__main_card1.SelectedIndex].ToString();
                var__main_value2=__main_card2.Items[__main_card2.SelectedIndex].ToString();
                var__main_hand_string=var__main_value+var__main_value2;
                // The suffix is added only when the ranks differ: A and K with Suited checked give
                // "AKs", A and K unchecked give "AKo", and K and K give "KK".
                if ( !(CompareEqual( var__main_value, var__main_value2))) {
                    if (__main_suited.Checked) {
                        var__main_hand_string=var__main_hand_string+"s";
                    }  else {
                        var__main_hand_string=var__main_hand_string+"o";
                    }
                }
                
                for_g_counter_0 = "0";
                for_e_start_0 = for_g_counter_0 == "" ? 0d: double.Parse(for_g_counter_0, cul);
                // Count of the sorted view; an empty table gives an end of -1, so the loop body
                // never runs.
                for_e_end_0 = ( __main_hands.dataTable.DefaultView.Count)-1;
                for (  for_e_index_0 = for_e_start_0;  for_e_index_0 <= for_e_end_0;  for_g_counter_0 = (for_e_index_0 = for_e_index_0+1).ToString(cul)) {
                    // The cell is passed as the left side, so a "0" cell would match an empty key;
                    // the key is never empty here because every combo item is non-empty text.
                    if (RCompareEqual( __main_hands.GetCell( "Hands", (int)(for_g_counter_0 == "" ? 0d: double.Parse(for_g_counter_0, cul)), true), var__main_hand_string)) {
                        // The rank counts down from the start of the ascending view: row index 0
                        // shows "169", and with 169 rows the last index, 168, shows "1".
                        __main_rank.Text=(169-(for_g_counter_0 == "" ? 0d: double.Parse(for_g_counter_0, cul))).ToString(cul);
                        // Reads the same row in the column named after the current opponent count,
                        // so the percentage shown always belongs to the column the view is sorted
                        // by.
                        __main_chance.Text=__main_hands.GetCell( __main_opponents.Value.ToString(cul), (int)(for_g_counter_0 == "" ? 0d: double.Parse(for_g_counter_0, cul)), true);
                        break;
                    }
                }
            }
            
            catch(Exception err) {
                ShowError(err, "_main_lookup");
            }
            
            return "";
        }
        
        /// <summary>
        /// Keeps card1's index at or below card2's: when card1 moves past card2, card2 is moved to
        /// the same index, and when they are already equal, Suited is cleared. For example, card1
        /// set to 4 while card2 is at 2 moves card2 to 4.
        /// </summary>
        private string __main_card1_selectionchanged(string var__main_index, string var__main_value) {
            try {
                // Returns when the change came from code that raised the guard flag.
                if (var__main_fromapp) {
                    return "";
                }
                // Raised so that the write to card2.SelectedIndex does not run card2's handler; it
                // is lowered before the lookup.
                this.var__main_fromapp=true;
                // The index arrives as a string and an empty string is read as 0.
                if ((var__main_index == "" ? 0d: double.Parse(var__main_index, cul))>__main_card2.SelectedIndex) {
                    __main_card2.SelectedIndex=((int)(var__main_index == "" ? 0d: double.Parse(var__main_index, cul)));
                }   else {
                    // Compares the index text with card2's index formatted in the same culture; an
                    // empty index also matches "0".
                    if (LCompareEqual( var__main_index, __main_card2.SelectedIndex.ToString(cul))) {
                        __main_suited.Checked=false;
                    }
                }
                
                this.var__main_fromapp=false;
                __main_lookup();
                return "";
            }
            
            catch(Exception err) {
                ShowError(err, "_main_card1_selectionchanged");
                return "";
            }
        }
        
        /// <summary>
        /// Mirror of the card1 handler: card2's index may not drop below card1's. When it does,
        /// card1 follows it down, and when they are equal, Suited is cleared.
        /// </summary>
        private string __main_card2_selectionchanged(string var__main_index, string var__main_value) {
            try {
                if (var__main_fromapp) {
                    return "";
                }
                this.var__main_fromapp=true;
                // For example, card2 set to 1 while card1 is at 3 moves card1 to 1 under the guard
                // flag.
                if ((var__main_index == "" ? 0d: double.Parse(var__main_index, cul))<__main_card1.SelectedIndex) {
                    __main_card1.SelectedIndex=((int)(var__main_index == "" ? 0d: double.Parse(var__main_index, cul)));
                }   else {
                    if (LCompareEqual( var__main_index, __main_card1.SelectedIndex.ToString(cul))) {
                        __main_suited.Checked=false;
                    }
                }
                
                this.var__main_fromapp=false;
                __main_lookup();
                return "";
            }
            
            catch(Exception err) {
                ShowError(err, "_main_card2_selectionchanged");
                return "";
            }
        }
        
        /// <summary>
        /// Equal ranks get no suffix in the lookup key, so the box is unchecked again for them
        /// before the lookup runs.
        /// </summary>
        private string __main_suited_click() {
            try {
                if (__main_card1.SelectedIndex==__main_card2.SelectedIndex) {
                    __main_suited.Checked=false;
                }
                __main_lookup();
            }
            
            catch(Exception err) {
                ShowError(err, "_main_suited_click");
            }
            
            return "";
        }
        
        /// <summary>
        /// A new opponent count changes both the sort column and the row order, so the lookup must
        /// run again to get the new row index and rank.
        /// </summary>
        private string __main_opponents_valuechanged() {
            try {
                // For example, Value 3 sorts the view by column "3".
                __main_hands.dataTable.DefaultView.Sort=__main_opponents.Value.ToString(cul);
                __main_lookup();
            }
            
            catch(Exception err) {
                ShowError(err, "_main_opponents_valuechanged");
            }
            
            return "";
        }
        /// <summary>
        /// Registers each handler in htSubs under a name made of a control name and an event name,
        /// then creates each control, sets its layout and adds it both to the form and to
        /// htControls. A repeated control name would make htControls.Add throw.
        /// </summary>
        void initialize(){
            htSubs.Add((object)"__main_opponents_valuechanged", new b4p.del0(__main_opponents_valuechanged));
            htSubs.Add((object)"__main_suited_click", new b4p.del0(__main_suited_click));
            htSubs.Add((object)"__main_card2_selectionchanged", new b4p.del2(__main_card2_selectionchanged));
            htSubs.Add((object)"__main_card1_selectionchanged", new b4p.del2(__main_card1_selectionchanged));
            htSubs.Add((object)"__main_lookup", new b4p.del0(__main_lookup));
            htSubs.Add((object)"__main_app_start", new b4p.del0(__main_app_start));
            __main_form1 = new Dbasic.EnhancedControls.CEnhancedForm(this);
            __main_form1.name = "__main_form1";
            ((Control)__main_form1).Text = "Starting Hand Values";
            ((Control)__main_form1).BackColor = Color.FromArgb(-32768);
            // Paints the form's background color over its whole current size on the form's
            // graphics object.
            __main_form1.graphics.FillRectangle( new SolidBrush(((Control)__main_form1).BackColor), 0, 0, ((Control)__main_form1).Width, ((Control)__main_form1).Height);
            __main_form1.AddEvents();
            htControls.Add("__main_form1", __main_form1);
            // The table is created hidden and acts only as a data store for the lookup.
            __main_hands = new Dbasic.EnhancedControls.CEnhancedTable(this, "__main_hands");
            __main_hands.name = "__main_hands";
            ((Control)__main_hands).Left = ((int)145);
            ((Control)__main_hands).Top = ((int)200);
            ((Control)__main_hands).Width = ((int)85);
            ((Control)__main_hands).Height = ((int)60);
            ((Control)__main_hands).Text = "";
            // Stored through propColor rather than a Control property.
            __main_hands.propColor = Color.FromArgb(-657931);
            ((Control)__main_hands).ForeColor = Color.FromArgb(-16777216);
            ((Control)__main_hands).Enabled = true;
            ((Control)__main_hands).Visible = false;
            ((Control)__main_hands).Font = new Font(((Control)__main_hands).Font.Name, 9, ((Control)__main_hands).Font.Style);
            __main_hands.AddEvents();
            ((Control)__main_form1).Controls.Add((Control)__main_hands);
            htControls.Add("__main_hands", __main_hands);
            __main_label9 = new Dbasic.EnhancedControls.CEnhancedLabel(this);
            __main_label9.name = "__main_label9";
            __main_label9.Left = ((int)165);
            __main_label9.Top = ((int)140);
            __main_label9.Width = ((int)60);
            __main_label9.Height = ((int)20);
            __main_label9.Text = "of 169";
            __main_label9.BackColor = Color.FromArgb(-32768);
            __main_label9.ForeColor = Color.FromArgb(-256);
            __main_label9.MyEnabled = true;
            __main_label9.Visible = true;
            __main_label9.Transparent = false;
            __main_label9.Font = new Font(__main_label9.Font.Name, 12, __main_label9.Font.Style);
            ((Control)__main_form1).Controls.Add((Control)__main_label9);
            htControls.Add("__main_label9", __main_label9);
            __main_label8 = new Dbasic.EnhancedControls.CEnhancedLabel(this);
            __main_label8.name = "__main_label8";
            __main_label8.Left = ((int)5);
            __main_label8.Top = ((int)245);
            __main_label8.Width = ((int)145);
            __main_label8.Height = ((int)20);
            __main_label8.Text = "of players.";
            __main_label8.BackColor = Color.FromArgb(-32768);
            __main_label8.ForeColor = Color.FromArgb(-16776961);
            __main_label8.MyEnabled = true;
            __main_label8.Visible = true;
            __main_label8.Transparent = false;
            __main_label8.Font = new Font(__main_label8.Font.Name, 9, __main_label8.Font.Style);
            ((Control)__main_form1).Controls.Add((Control)__main_label8);
            htControls.Add("__main_label8", __main_label8);
            __main_label7 = new Dbasic.EnhancedControls.CEnhancedLabel(this);
            __main_label7.name = "__main_label7";
            __main_label7.Left = ((int)5);
            __main_label7.Top = ((int)230);
            __main_label7.Width = ((int)145);
            __main_label7.Height = ((int)20);
            __main_label7.Text = "change with the number";
            __main_label7.BackColor = Color.FromArgb(-32768);
            __main_label7.ForeColor = Color.FromArgb(-16776961);
            __main_label7.MyEnabled = true;
            __main_label7.Visible = true;
            __main_label7.Transparent = false;
            __main_label7.Font = new Font(__main_label7.Font.Name, 9, __main_label7.Font.Style);
            ((Control)__main_form1).Controls.Add((Control)__main_label7);
            htControls.Add("__main_label7", __main_label7);
            __main_label6 = new Dbasic.EnhancedControls.CEnhancedLabel(this);
            __main_label6.name = "__main_label6";
            __main_label6.Left = ((int)5);
            __main_label6.Top = ((int)215);
            __main_label6.Width = ((int)140);
            __main_label6.Height = ((int)20);
            __main_label6.Text = "N.B. A hand's rank may";
            __main_label6.BackColor = Color.FromArgb(-32768);
            __main_label6.ForeColor = Color.FromArgb(-16776961);
            __main_label6.MyEnabled = true;
            __main_label6.Visible = true;
            __main_label6.Transparent = false;
            __main_label6.Font = new Font(__main_label6.Font.Name, 9, __main_label6.Font.Style);
            ((Control)__main_form1).Controls.Add((Control)__main_label6);
            htControls.Add("__main_label6", __main_label6);
            __main_label5 = new Dbasic.EnhancedControls.CEnhancedLabel(this);
            __main_label5.name = "__main_label5";
            __main_label5.Left = ((int)165);
            __main_label5.Top = ((int)170);
            __main_label5.Width = ((int)20);
            __main_label5.Height = ((int)20);
            __main_label5.Text = "%";
            __main_label5.BackColor = Color.FromArgb(-32768);
            __main_label5.ForeColor = Color.FromArgb(-256);
            __main_label5.MyEnabled = true;
            __main_label5.Visible = true;
            __main_label5.Transparent = false;
            __main_label5.Font = new Font(__main_label5.Font.Name, 12, __main_label5.Font.Style);
            ((Control)__main_form1).Controls.Add((Control)__main_label5);
            htControls.Add("__main_label5", __main_label5);
            __main_chance = new Dbasic.EnhancedControls.CEnhancedLabel(this);
            __main_chance.name = "__main_chance";
            __main_chance.Left = ((int)130);
            __main_chance.Top = ((int)170);
            __main_chance.Width = ((int)40);
            __main_chance.Height = ((int)20);
            __main_chance.Text = "100";
            __main_chance.BackColor = Color.FromArgb(-32768);
            __main_chance.ForeColor = Color.FromArgb(-16777216);
            __main_chance.MyEnabled = true;
            __main_chance.Visible = true;
            __main_chance.Transparent = false;
            __main_chance.Font = new Font(__main_chance.Font.Name, 12, __main_chance.Font.Style);
            ((Control)__main_form1).Controls.Add((Control)__main_chance);
            htControls.Add("__main_chance", __main_chance);
            __main_rank = new Dbasic.EnhancedControls.CEnhancedLabel(this);
            __main_rank.name = "__main_rank";
            __main_rank.Left = ((int)130);
            __main_rank.Top = ((int)140);
            __main_rank.Width = ((int)40);
            __main_rank.Height = ((int)20);
            __main_rank.Text = "1";
            __main_rank.BackColor = Color.FromArgb(-32768);
            __main_rank.ForeColor = Color.FromArgb(-16777216);
            __main_rank.MyEnabled = true;
            __main_rank.Visible = true;
            __main_rank.Transparent = false;
            __main_rank.Font = new Font(__main_rank.Font.Name, 12, __main_rank.Font.Style);
            ((Control)__main_form1).Controls.Add((Control)__main_rank);
            htControls.Add("__main_rank", __main_rank);
            __main_label4 = new Dbasic.EnhancedControls.CEnhancedLabel(this);
            __main_label4.name = "__main_label4";
            __main_label4.Left = ((int)20);
            __main_label4.Top = ((int)170);
            __main_label4.Width = ((int)100);
            __main_label4.Height = ((int)20);
            __main_label4.Text = "Win chance";
            __main_label4.BackColor = Color.FromArgb(-32768);
            __main_label4.ForeColor = Color.FromArgb(-256);
            __main_label4.MyEnabled = true;
            __main_label4.Visible = true;
            __main_label4.Transparent = false;
            __main_label4.Font = new Font(__main_label4.Font.Name, 12, __main_label4.Font.Style);
            ((Control)__main_form1).Controls.Add((Control)__main_label4);
            htControls.Add("__main_label4", __main_label4);
            __main_label3 = new Dbasic.EnhancedControls.CEnhancedLabel(this);
            __main_label3.name = "__main_label3";
            __main_label3.Left = ((int)20);
            __main_label3.Top = ((int)140);
            __main_label3.Width = ((int)50);
            __main_label3.Height = ((int)20);
            __main_label3.Text = "Rank";
            __main_label3.BackColor = Color.FromArgb(-32768);
            __main_label3.ForeColor = Color.FromArgb(-256);
            __main_label3.MyEnabled = true;
            __main_label3.Visible = true;
            __main_label3.Transparent = false;
            __main_label3.Font = new Font(__main_label3.Font.Name, 12, __main_label3.Font.Style);
            ((Control)__main_form1).Controls.Add((Control)__main_label3);
            htControls.Add("__main_label3", __main_label3);
            __main_label2 = new Dbasic.EnhancedControls.CEnhancedLabel(this);
            __main_label2.name = "__main_label2";
            __main_label2.Left = ((int)80);
            __main_label2.Top = ((int)105);
            __main_label2.Width = ((int)90);
            __main_label2.Height = ((int)25);
            __main_label2.Text = "Opponents";
            __main_label2.BackColor = Color.FromArgb(-32768);
            __main_label2.ForeColor = Color.FromArgb(-256);
            __main_label2.MyEnabled = true;
            __main_label2.Visible = true;
            __main_label2.Transparent = false;
            __main_label2.Font = new Font(__main_label2.Font.Name, 12, __main_label2.Font.Style);
            ((Control)__main_form1).Controls.Add((Control)__main_label2);
            htControls.Add("__main_label2", __main_label2);
            __main_opponents = new Dbasic.EnhancedControls.CEnhancedNumUpDown(this);
            __main_opponents.name = "__main_opponents";
            ((Control)__main_opponents).Left = ((int)25);
            ((Control)__main_opponents).Top = ((int)105);
            ((Control)__main_opponents).Width = ((int)40);
            // Maximum is set before Value so that 9 lies within the allowed range when it is
            // assigned.
            __main_opponents.Maximum=9;
            __main_opponents.Value=9;
            ((Control)__main_opponents).BackColor = Color.FromArgb(-1);
            ((Control)__main_opponents).Enabled = true;
            ((Control)__main_opponents).Visible = true;
            __main_opponents.AddEvents();
            ((Control)__main_form1).Controls.Add((Control)__main_opponents);
            htControls.Add("__main_opponents", __main_opponents);
            __main_suited = new Dbasic.EnhancedControls.CEnhancedCheckBox(this);
            __main_suited.name = "__main_suited";
            ((Control)__main_suited).Left = ((int)150);
            ((Control)__main_suited).Top = ((int)55);
            ((Control)__main_suited).Width = ((int)85);
            ((Control)__main_suited).Height = ((int)25);
            ((Control)__main_suited).Text = "Suited";
            ((Control)__main_suited).BackColor = Color.FromArgb(-32768);
            ((Control)__main_suited).ForeColor = Color.FromArgb(-256);
            ((Control)__main_suited).Enabled = true;
            ((Control)__main_suited).Visible = true;
            __main_suited.Checked = false;
            ((Control)__main_suited).Font = new Font(((Control)__main_suited).Font.Name, 12, ((Control)__main_suited).Font.Style);
            __main_suited.AddEvents();
            ((Control)__main_form1).Controls.Add((Control)__main_suited);
            htControls.Add("__main_suited", __main_suited);
            __main_card2 = new Dbasic.EnhancedControls.CEnhancedCombo(this);
            __main_card2.name = "__main_card2";
            ((Control)__main_card2).Left = ((int)80);
            ((Control)__main_card2).Top = ((int)45);
            ((Control)__main_card2).Width = ((int)40);
            ((Control)__main_card2).Height = ((int)45);
            ((Control)__main_card2).Text = "";
            ((Control)__main_card2).BackColor = Color.FromArgb(-1);
            ((Control)__main_card2).ForeColor = Color.FromArgb(-16777216);
            ((Control)__main_card2).Enabled = true;
            ((Control)__main_card2).Visible = true;
            ((Control)__main_card2).Font = new Font(((Control)__main_card2).Font.Name, 18, ((Control)__main_card2).Font.Style);
            // Item order matters: the handlers compare indices, with "A" at index 0 and "2" at
            // index 12. The lookup key is built from these texts, so they must match the text in
            // the CSV's Hands column.
            __main_card2.Items.Add((object)"A");
            __main_card2.Items.Add((object)"K");
            __main_card2.Items.Add((object)"Q");
            __main_card2.Items.Add((object)"J");
            __main_card2.Items.Add((object)"T");
            __main_card2.Items.Add((object)"9");
            __main_card2.Items.Add((object)"8");
            __main_card2.Items.Add((object)"7");
            __main_card2.Items.Add((object)"6");
            __main_card2.Items.Add((object)"5");
            __main_card2.Items.Add((object)"4");
            __main_card2.Items.Add((object)"3");
            __main_card2.Items.Add((object)"2");
            ((Control)__main_form1).Controls.Add((Control)__main_card2);
            htControls.Add("__main_card2", __main_card2);
            // AddEvents is called only after the items are added.
            __main_card2.AddEvents();
            __main_card1 = new Dbasic.EnhancedControls.CEnhancedCombo(this);
            __main_card1.name = "__main_card1";
            ((Control)__main_card1).Left = ((int)25);
            ((Control)__main_card1).Top = ((int)45);
            ((Control)__main_card1).Width = ((int)40);
            ((Control)__main_card1).Height = ((int)45);
            ((Control)__main_card1).Text = "";
            ((Control)__main_card1).BackColor = Color.FromArgb(-1);
            ((Control)__main_card1).ForeColor = Color.FromArgb(-16777216);
            ((Control)__main_card1).Enabled = true;
            ((Control)__main_card1).Visible = true;
            ((Control)__main_card1).Font = new Font(((Control)__main_card1).Font.Name, 18, ((Control)__main_card1).Font.Style);
            // Same list and order as card2, so that equal indices in the two combos always mean
            // equal ranks.
            __main_card1.Items.Add((object)"A");
            __main_card1.Items.Add((object)"K");
            __main_card1.Items.Add((object)"Q");
            __main_card1.Items.Add((object)"J");
            __main_card1.Items.Add((object)"T");
            __main_card1.Items.Add((object)"9");
            __main_card1.Items.Add((object)"8");
            __main_card1.Items.Add((object)"7");
            __main_card1.Items.Add((object)"6");
            __main_card1.Items.Add((object)"5");
            __main_card1.Items.Add((object)"4");
            __main_card1.Items.Add((object)"3");
            __main_card1.Items.Add((object)"2");
            ((Control)__main_form1).Controls.Add((Control)__main_card1);
            htControls.Add("__main_card1", __main_card1);
            __main_card1.AddEvents();
            __main_label1 = new Dbasic.EnhancedControls.CEnhancedLabel(this);
            __main_label1.name = "__main_label1";
            __main_label1.Left = ((int)40);
            __main_label1.Top = ((int)5);
            __main_label1.Width = ((int)75);
            __main_label1.Height = ((int)35);
            __main_label1.Text = "Cards";
            __main_label1.BackColor = Color.FromArgb(-32768);
            __main_label1.ForeColor = Color.FromArgb(-256);
            __main_label1.MyEnabled = true;
            __main_label1.Visible = true;
            __main_label1.Transparent = false;
            __main_label1.Font = new Font(__main_label1.Font.Name, 18, __main_label1.Font.Style);
            ((Control)__main_form1).Controls.Add((Control)__main_label1);
            htControls.Add("__main_label1", __main_label1);
        }
        /// <summary>
        /// Shuts down the program's resources: sets quitFlag so ShowError stays silent, closes and
        /// clears every stream, closes forms other than mainForm, disables timers, and disposes
        /// every disposable entry before clearing the registry.
        /// </summary>
        public void CloseProgram(){
			quitFlag = true;
			shownForm = null;
			// Cleared only when the table exists.
			if (CEnhancedObject.htShemotAzamim != null) CEnhancedObject.htShemotAzamim.Clear();
			// Each entry must implement IStream, or the cast throws and the remaining streams stay
			// open.
			foreach (DictionaryEntry dx in htStreams){
				((IStream)dx.Value).Close();
			}
			htStreams.Clear();
			object o;
			foreach (DictionaryEntry d in htControls) {
				o = d.Value;
				// mainForm is skipped in this branch and is not closed here.
				if (o is CEnhancedForm && o != mainForm) {
					((CEnhancedForm)o).Close();
				}
				else if (o is Timer) {
					((Timer)o).Enabled = false;
				}
				// Any exception from Dispose is swallowed so that one failing control does not
				// stop the rest from being disposed.
				try {
					if (o != null && o is IDisposable) ((IDisposable)o).Dispose();
				}
                catch { }
			}
			// Cleared after the loop because changing a Hashtable while enumerating it throws.
			htControls.Clear();
			// Forces a garbage collection once all the registry's references have been dropped.
			GC.Collect();
			Cursor.Current = Cursors.Default;
		}
	}
}
