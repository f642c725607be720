/*
 * Value type pairing a file name with its error message.
 */
namespace Models
{
    public struct WrongInfor
    {
        public string wrongFileName { get; set; }
        public string wrongInfor { get; set; }
    }
}
