/*
 * Holds a tag string and a value string and raises an event when either one changes. Handlers get
 * only EventArgs.Empty, so they read the new Tag or Value from the sender.
 */
using System;

namespace Siemens.Energy.Oscop.Tefl.Agent
{
    public class TemplateTag
    {
        /// <summary>
        /// Default-Constructor
        /// </summary>
        public TemplateTag()
        {
            m_TagString = string.Empty;
            m_ValueString = string.Empty;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public TemplateTag(string Tag, string Value)
        {
            m_TagString = Tag;
            m_ValueString = Value;
        }

        /// <summary>
        /// TagChanged Event handler
        /// </summary>
        public event EventHandler TagChangedEventHandler = null;

        /// <summary>
        /// ValueChanged Event handler
        /// </summary>
        public event EventHandler ValueChangedEventHandler = null;

        public string Tag
        {
            get
            {
                return m_TagString;
            }
            set
            {
                // String inequality compares contents, so assigning an equal string raises no
                // event. A null on either side is handled as well.
                if (m_TagString != value)
                {
                    m_TagString = value;
                    OnTagChanged();
                }
            }
        }

        public string Value
        {
            get
            {
                return m_ValueString;
            }
            set
            {
                if (m_ValueString != value)
                {
                    m_ValueString = value;
                    OnValueChanged();
                }
            }
        }
        #region :::::: Event overrides :::::

        /// <summary>
        /// Overrides that do not call the base method stop TagChangedEventHandler from being
        /// raised.
        /// </summary>
        protected virtual void OnTagChanged()
        {
            if (TagChangedEventHandler != null)
                TagChangedEventHandler(this, EventArgs.Empty);
        }

        protected virtual void OnValueChanged()
        {
            if (ValueChangedEventHandler != null)
                ValueChangedEventHandler(this, EventArgs.Empty);
        }
        #endregion
        #region :::::: Member variables :::::

        private string m_TagString = "";
        private string m_ValueString = "";

        #endregion
    } //TemplateTag
} //Siemens.Energy.Oscop.Tefl.Agent
