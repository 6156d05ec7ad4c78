using System;

namespace Zaltevo.EasyView.Controls
{
    /// <summary>
    /// TimeBlock defenition: one block of time shown on the strip
    /// </summary>
    public class TimeBlock
    {
        #region Private fields
        /// <summary>
        /// Block start, its TimeOfDay is where the block starts
        /// </summary>
        private DateTime m_StartTime;
        /// <summary>
        /// Block length, its TimeOfDay is the length
        /// </summary>
        private DateTime m_Duration;
        #endregion

        #region Public Properties
        /// <summary>
        /// Return Block start
        /// </summary>
        public DateTime StartTime
        {
            get { return m_StartTime; }
        }

        /// <summary>
        /// Return Block length
        /// </summary>
        public DateTime Duration
        {
            get { return m_Duration; }
        }
        #endregion

        /// <summary>
        /// TimeBlock constructor
        /// </summary>
        /// <param name="StartTime">Block start, its TimeOfDay is used</param>
        /// <param name="Duration">Block length, its TimeOfDay is used</param>
        public TimeBlock(DateTime StartTime, DateTime Duration)
        {
            m_StartTime = StartTime;
            m_Duration = Duration;
        }
    }
}
