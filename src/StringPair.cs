/// <summary>
/// A mutable key and value pair of strings, with public fields that can be assigned directly.
/// </summary>
internal struct StringPair
{
    public string Key;

    public string Value;

    public StringPair(string key, string value)
    {
        this.Key = key;
        this.Value = value;
    }
}
