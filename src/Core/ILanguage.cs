namespace ObriRa.Core
{
    /// <summary>
    /// The words of the current language.
    /// </summary>
    public interface ILanguage
    {
        string Nozzle { get; }
        string Setting_Channel { get; }
        LanguageEnum GetCurLanguageType();
    }

    public enum LanguageEnum
    {
        Chinese,
        English
    }
}
