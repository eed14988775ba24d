/*
 * Tab control whose tab headers can be hidden at run time through TabButtonVisible, so pages are
 * then switched only from code.
 */
using System;
using System.Windows.Forms;

namespace Dalrozo.WindowsServiceInstaller.Controls
{
    class DalrozoTabControl : TabControl
    {
        #region Champs

        private bool m_TabButtonVisible = true;

        #endregion Champs

        #region Constructors

        public DalrozoTabControl()
            : base()
        {

        }

        #endregion Constructors

        #region Proprietees

        [System.ComponentModel.DefaultValue(true)]
        public bool TabButtonVisible
        {
            get { return m_TabButtonVisible; }
            set { m_TabButtonVisible = value; }
        }

        #endregion Proprietees

        #region Methodes

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            // At run time with the headers hidden, message 0x1328 is answered with 1 instead of
            // reaching the base TabControl; in the designer, or with headers shown, every message
            // goes through unchanged.
            if (m.Msg == 0x1328 && !this.DesignMode && !TabButtonVisible)
            {
                m.Result = (System.IntPtr)1;
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        #endregion Methodes
    }
}
