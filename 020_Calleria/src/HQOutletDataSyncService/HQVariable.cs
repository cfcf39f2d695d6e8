/*
 * Pairs a name with a value of any type through plain get/set properties over private fields, with
 * no validation, so Value may hold null or a boxed value that callers must cast back.
 */
namespace Calleria.HQOutletDataSyncService
{
    public class HQVariable
    {
        private string HQVariableName;
        private object HQVariableValue;
        public string Name
        {
            get
            {
                return HQVariableName;
            }
            set
            {
                HQVariableName = value;
            }
        }
        public object Value
        {
            get
            {
                return HQVariableValue;
            }
            set
            {
                HQVariableValue = value;
            }
        }
    }
}
