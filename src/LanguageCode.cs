/// <summary>
/// Language codes; Language looks texts up by these names.
/// </summary>
public enum LanguageCode
{
    EN,
    ES,
    DE,
    FR,
    PT,
    IT,
    JA,
    ZH,
    KO
}
