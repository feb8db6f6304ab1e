/*
 * A validator checks a value and rates it with a colour result, with the error text exposed
 * through a property.
 */
using System.Runtime.InteropServices;

namespace CYNOVIO.Controls
{
    [ComVisible(true)]
    public enum FieldValidateResultType
    {
        /// <summary>
        /// disabled is 0 and none is 1, so the colour results start at 2.
        /// </summary>
        disabled,
        none,
        green,
        red,
        yellow
    }

    [ComVisible(true)]
    public interface IfcValidator
    {
        FieldValidateResultType Validate(object poValue);

        string ErrorText { get; }
    }
}
