using GALRANIA.Common;

namespace TorteNor
{
  internal class EvaluateDateFormat : EvaluateText
  {
    #region instance
    private static EvaluateDateFormat m_Instance;
    #endregion

    #region override
    internal override string Label()
    {
        return "Date Format";
    }

    internal override EvaluateOption[] Options()
    {
      // Hands out the shared static array itself, so a caller that changes an element changes it
      // for every user of this class.
      return m_EvaluateOptions;
    }
    
    internal override Syntax SyntaxCheck()
    {
      return Syntax.UnixPath;
    }
    #endregion
    #region singleton
    internal static EvaluateDateFormat Instance
    {
      get
      {
        // Created on first access and reused after that, so every caller shares one instance.
        return m_Instance ?? (m_Instance = new EvaluateDateFormat());
      }
    }
    #endregion
    #region data
    /// <summary>
    /// Static initializers run before the first use of Instance, so Options never returns null.
    /// "MM" (month) and "mm" (minute) differ only by case, so anything matching these codes has to
    /// keep case.
    /// </summary>
    private static readonly EvaluateOption[] m_EvaluateOptions = new EvaluateOption[]
    {
      new EvaluateOption(string.Empty, string.Empty,							                 "Clear",										            string.Empty,	    string.Empty,   string.Empty,     true),
      new EvaluateOption(string.Empty, string.Empty,					                     string.Empty,									            string.Empty,     string.Empty,   string.Empty),
      new EvaluateOption(string.Empty, string.Empty,							                 "? - Any character",								    "?",            string.Empty,   string.Empty,     true),
      new EvaluateOption(string.Empty, string.Empty,							                 "DD - Day of month (01 - 28/29/30/31)",    			"DD",           string.Empty,   string.Empty,     true),
      new EvaluateOption(string.Empty, string.Empty,							                 "MM - Month (01 - 12)",										"MM",           string.Empty,   string.Empty,     true),
      new EvaluateOption(string.Empty, string.Empty,							                 "YYYY - Year (full)",															"YYYY",         string.Empty,   string.Empty,     true),
      new EvaluateOption(string.Empty, string.Empty,							                 "DDMMYYYY - Date",													"DDMMYYYY",     string.Empty,   string.Empty,     true),
      new EvaluateOption(string.Empty, string.Empty,							                 "MMDDYYYY - Date",													"MMDDYYYY",     string.Empty,   string.Empty,     true),
      new EvaluateOption(string.Empty, string.Empty,							                 "YYYYMMDD - Date",													"YYYYMMDD",     string.Empty,   string.Empty,     true),
      new EvaluateOption(string.Empty, string.Empty,							                 "HH - Hour (24-hour format)",  		              "HH",           string.Empty,   string.Empty,     true),
      new EvaluateOption(string.Empty, string.Empty,							                 "mm - Minute",													      "mm",           string.Empty,   string.Empty,     true),
      new EvaluateOption(string.Empty, string.Empty,							                 "ss - Second",                                      "ss",           string.Empty,   string.Empty,     true),
    };
    #endregion
    /// <summary>
    /// Yields null for every tag, whatever allowAllFields is.
    /// </summary>
    internal override string OptionValue(string tag, bool allowAllFields)
    {
      return null;
    }
  }
}
