// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredString: a string field type that converts to and from
// string. This stand-in keeps the text as given (it doesn't hide it in memory).
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public sealed class ObscuredString
    {
        private readonly string value;

        private ObscuredString(string value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredString(string value)
        {
            return new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            return value == null ? null : value.value;
        }
    }
}
