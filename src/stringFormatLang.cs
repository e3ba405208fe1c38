/// <summary>
/// Names two languages as values: Russian and English.
/// </summary>
public enum stringFormatLang
{
    Russian, English
}
