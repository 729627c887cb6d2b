/*
 * Tracks menu navigation as a current item plus a list of the items that were current before it,
 * oldest first.
 */
using DorleNex.Shared.UI;
using System.Collections.Generic;

namespace DorleNex.Shared.Providers
{
    
    public class HistoryProvider : IHistoryProvider
    {
        #region Private Variables

        private AMFMenuItem m_Current;

        private List<AMFMenuItem> m_History;

        #endregion

        #region Public Properties

        public List<AMFMenuItem> History
        {
            get
            {
                if (m_History == null)
                {
                    m_History = new List<AMFMenuItem>();
                }

                return m_History;
            }
        }

        #endregion

        #region IHistoryProvider 

        public void Add(AMFMenuItem Item)
        {
            // The first Add only sets the current item. Each later Add pushes the previous current
            // item onto History, so adding A, B and C leaves History as A, B with C current.
            if (m_Current == null)
            {
                m_Current = Item;

                return;
            }

            this.History.Add(m_Current);

            m_Current = Item;
        }

        public void Clear()
        {
            // Clearing drops the current item too, so the next Add starts again without pushing
            // anything.
            m_Current = null;

            if (m_History != null)
            {
                this.History.Clear();
            }
        }

        #endregion
    }

}
