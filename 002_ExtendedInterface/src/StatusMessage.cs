/*
 * Attaches a status text to components on a form and shows it in a StatusBarPanel when the pointer
 * enters a control or tool strip button, a menu item is selected, or the pointer moves over a
 * toolbar button. Each instance keeps its own component-to-text table, and SetStatusMessage hooks
 * the component's events the first time it is given a text. Texts beginning with '#' are keys into
 * a hints table shared by all instances. InitStatusMessage loads that table from a name=text file,
 * and '#' texts are resolved only after a load has finished without error.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;

namespace ExtendedInterface
{
    /// <summary>
	/// Component.
	/// </summary>
	[ProvideProperty("StatusMessage", typeof(Component))]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "mStateDict")]
    public class StatusMessage : Component, IExtenderProvider
    {
        private System.Windows.Forms.StatusBarPanel m_StatusBar;
        /// <summary>
        /// Keys are components and values are their raw texts. Having an entry also marks that the
        /// component's events are already hooked.
        /// </summary>
        private Hashtable m_Dictionary = new Hashtable();
        private static bool mInited = false;
        /// <summary>
        /// Shared by every instance and filled only by InitStatusMessage. Nothing clears it, so
        /// loading the same file a second time fails on its first key as a duplicate.
        /// </summary>
        private static Hashtable mHints = new Hashtable();

        private static string GetErrorMsg(string filename, int Line, string Text)
        {
            return string.Format("Error in hints file '{0}' line {1}: {2}.", filename, Line.ToString(), Text);
        }

        public static void InitStatusMessage(string HintsFileName)
        {
            using (StreamReader tr = new StreamReader(HintsFileName))
            {
                string lineInput, text1, text2;
                // Starts at -1 so the first line read becomes 0, which makes the line numbers in
                // error messages zero-based.
                int Line = -1;

                while ((lineInput = tr.ReadLine()) != null)
                {
                    Line++;
                    if (lineInput.Length == 0 || lineInput[0] == ';') continue;
                    int pos = lineInput.IndexOf('=');
                    // A pos of -1 (no '=') or 0 (empty name) is rejected, and so is an '=' in the
                    // last position (empty text). Only the first '=' splits the line, so "a=b=c"
                    // gives key "a" and text "b=c".
                    if (pos <= 0 || pos == lineInput.Length - 1) // error empty name || error empty text
                    {
                        throw new System.Exception(GetErrorMsg(HintsFileName, Line, "Invalid line"));
                    }
                    else
                    {
                        text1 = lineInput.Substring(0, pos);
                        text2 = lineInput.Substring(pos + 1);
                        // On a throw, the pairs added so far stay in mHints but mInited remains
                        // false.
                        if (mHints.Contains(text1))
                        {
                            throw new System.Exception(GetErrorMsg(HintsFileName, Line, "Hint key already exist: '" + text1 + "'"));
                        }
                        mHints.Add(text1, text2);
                    }
                }
                mInited = true;
            }
        }

        public void SetStatusMessage(Component pComponent, string strMessage)
        {
            // Events are hooked only on the first call for a component, so later calls replace the
            // text without adding duplicate handlers.
            if (!m_Dictionary.Contains(pComponent))
            {
                m_Dictionary.Add(pComponent, strMessage);
                // ToolBar is tested before Control so that it gets per-button handling. Components
                // of any other type have their text stored but hook no event, so they show
                // nothing.
                if (pComponent as MenuItem != null)
                {
                    (pComponent as MenuItem).Select += new System.EventHandler(Control_MouseEnter);
                }
                else
                    if (pComponent as ToolBar != null)
                    {
                        (pComponent as ToolBar).MouseMove += new MouseEventHandler(ToolBar_MouseMove);
                        (pComponent as ToolBar).MouseLeave += new System.EventHandler(Control_MouseLeave);
                    }
                    else
                        if (pComponent as ToolStripButton != null)
                        {
                            (pComponent as ToolStripButton).MouseEnter += new System.EventHandler(Control_MouseEnter);
                        }
                        else
                            if (pComponent as Control != null)
                            {
                                (pComponent as Control).MouseEnter += new System.EventHandler(Control_MouseEnter);
                            }
            }
            else
            {
                m_Dictionary[pComponent] = strMessage;
            }
        }


        public string GetStatusMessage(Component pComponent)
        {
            if (m_Dictionary.Contains(pComponent))
                return (string)m_Dictionary[pComponent];
            else
                return null;
        }


        public bool CanExtend(object pComponent)
        {
            return pComponent is Component;
        }

        public System.Windows.Forms.StatusBarPanel StatusBar
        {
            get { return m_StatusBar; }
            set { m_StatusBar = value; }
        }

        /// <summary>
        /// A sender that has no entry clears the panel.
        /// </summary>
        public void OnControlMouseEnter(object sender)
        {
            if (StatusBar == null)
            {
                return;
            }
            if (m_Dictionary.Contains(sender))
            {
                StatusBar.Text = GetText(sender);
            }
            else
            {
                StatusBar.Text = string.Empty;
            }            
        }

        private void Control_MouseEnter(object sender, EventArgs e)
        {
            OnControlMouseEnter(sender);
        }

        private void ToolBar_MouseMove(object sender, MouseEventArgs e)
        {
            if (StatusBar == null)
            {
                return;
            }
            ToolBar wndToolBar = (ToolBar)sender;
            Point ptMouseClick = new Point(e.X, e.Y);
            // Finds the first button whose rectangle holds the pointer, in toolbar client
            // coordinates. A button that has no entry makes GetText return null.
            foreach (ToolBarButton tbb in wndToolBar.Buttons)
            {
                if (tbb.Rectangle.Contains(ptMouseClick))
                {
                    StatusBar.Text = GetText(tbb);
                    return;
                }
            }
            // When the pointer is between buttons, the toolbar's own text is shown.
            OnControlMouseEnter(sender);
        }

        private void Control_MouseLeave(object sender, EventArgs e)
        {
            if (StatusBar == null)
            {
                return;
            }
            StatusBar.Text = string.Empty;
        }

        private string GetText(object obj)
        {
            string text = (string)m_Dictionary[obj];
            if (text == null || text.Length == 0)
                return text;
            if (!mInited)
                return text;
            if (text[0] != '#')
                return text;
            // A bare "#" on a Control uses the control's Name as the hint key. Otherwise the key
            // is the text after '#', so "#open" looks up "open".
            if (text == "#" && obj is Control)
            {
                text = ((Control)obj).Name;
            }
            else
            {
                text = text.Substring(1);
            }
            string ret = (string)mHints[text];
            // Hint values beginning with '#' are followed again: with open=#file and file=Open a
            // file, "#open" yields "Open a file". A missing key yields null.
            while (ret != null && ret.Length > 1 && ret[0] == '#')
            {
                ret = (string)mHints[ret.Substring(1)];
            }
            return ret;
        }
	}
}
