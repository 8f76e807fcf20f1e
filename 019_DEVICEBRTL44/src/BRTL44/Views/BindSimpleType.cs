using CommonHelpers;

namespace DEVICE_BRTL44.BRTL44.Views
{
    public class BindSimpleType<T> : NormalNotify where T : new()
    {
        private object _value;

        public BindSimpleType(object value)
        {
            _value = value;
        }


        public BindSimpleType()
        {

        }

        /// <summary>
        /// Both accessors cast to T, so a value of another type throws. Null throws on read when T
        /// is a value type.
        /// </summary>
        public object Value
        {
            get
            {
                return (T)_value;
            }
            set
            {
                _value = (T)value;
                this.OnPropertyChanged(nameof(Value));
            }

        }
    }
}
