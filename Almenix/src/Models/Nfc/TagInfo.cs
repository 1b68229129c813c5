/*
 * Holds an NFC tag's identifier bytes as given; the array is stored, not copied.
 */
namespace Almenix.Models.Nfc
{
    public interface ITagInfo
    {
        byte[] Identifier { get; }
    }

    public class TagInfo : ITagInfo
    {
        public TagInfo(byte[] identifier)
        {
            Identifier = identifier;
        }

        public byte[] Identifier { get; }
    }
}
