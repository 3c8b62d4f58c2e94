/*
 * Numbers the editor kinds a value grid column can use, with the codes 0 to 15 counting up by one.
 * The enum is not marked as flags, so each column holds one kind, and an int cast outside 0–15
 * gives an unnamed value.
 */
namespace Siemens.EVDAVIO.Sicam.PSD.Common
{
    #region header
    /**
     * <summary>
     * Item     : Definition of ValueGridColumnTypes
     * </summary>
     */
    #endregion header
    
    #region Coding

    public enum ValueGridColumnTypes : int
    {
        #region Interface

        TextBox             = 0,
        CheckBox            = 1,
        ComboBox            = 2,
        NotUsedValues       = 3,
        Slider              = 4,
        RichText            = 5,
        MaskEdit            = 6,
        Currency            = 7,
        Formula             = 8,
        MonthCalendar       = 9,
        GridListControl     = 10,
        ColorEdit           = 11,
        NumericUpDown       = 12,
        PushButton          = 13,
        Static              = 14,
        Header              = 15

        #endregion Interface
    }
    #endregion Coding
}
