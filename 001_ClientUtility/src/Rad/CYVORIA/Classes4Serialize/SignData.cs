/*
 * Holds one captured signature as three string properties, null until assigned.
 */
namespace Rad.CYVORIA.Classes4Serialize
{
    public class SignData
    {
        public string SignImage { get; set; }
        public string SignBioData { get; set; }
        public string ModelName { get; set; }
    }
}
