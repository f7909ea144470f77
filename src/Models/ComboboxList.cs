/*
 * Holds a key and a value, both as strings.
 */
namespace EvdaLio.Models
{
    public class ComboboxList
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
