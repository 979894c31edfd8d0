using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;

namespace GALRANIA.Common
{
  /// <summary>
  /// Converts between the normalized form of a text, in which option tags such as &lt;Tag&gt; sit
  /// between double quotes, and the shown form, in which each tag is replaced by its option value.
  /// </summary>
  internal abstract class EvaluateText
  {
    #region abstract
    internal abstract string Label();
    internal abstract EvaluateOption[] Options();
    internal abstract Syntax SyntaxCheck();
    internal abstract string OptionValue(string tag, bool allowAllFields);
    #endregion
    #region Enum
    internal enum Syntax : int {Text, WindowsPath, UnixPath};
    #endregion
    internal void UpdateMenu(PopupMenu menu, ItemClickEventHandler clickHandler)
    {
      UpdateMenu(menu, clickHandler, new List<string>()); 
    }

    /// <summary>
    /// When a menu is given, every tagged option must evaluate with all fields allowed, and the
    /// check throws before any item is added. Shown options are renumbered from 0 in order.
    /// </summary>
    internal void UpdateMenu(PopupMenu menu, ItemClickEventHandler clickHandler, List<string> indexFieldNames)
    {
      if(null != menu) {
        foreach(EvaluateOption option in this.Options()) {
          if(!string.IsNullOrEmpty(option.Tag) && (null == this.OptionValue(option.Tag, true))) {
            throw new Exception(string.Format("Setup menu {0}: option {1} can't be evaluated", this.Label(), option.Tag));
          }
        }
      }
      string caption, value;
      BarSubItem[] subMenus = new BarSubItem[2];
      bool beginGroup = false;
      int id = 0;
      int indexFieldId = -1;
      foreach(var option in Options()) {
        // An option with a negative id adds no item; an untagged one starts a new group at the
        // next shown option.
        if(0 > option.Id) {
          if(string.IsNullOrEmpty(option.Tag)) {
            beginGroup = true;
          }
        }
        else {
          // A single backslash value is skipped for plain text syntax.
          if((@"\" != option.Value) || (Syntax.Text != this.SyntaxCheck())) {
            option.Id = id++;
            option.UpdateShow(indexFieldNames);
            // Captions of this and later options get the id of the <IndexValue1> option.
            if("<IndexValue1>" == option.Tag) {
              indexFieldId = option.Id;
            }
            caption = option.Caption(indexFieldId, indexFieldNames);
            value = option.Value;
            switch(this.SyntaxCheck())
            {
            case Syntax.WindowsPath:
              caption = caption.Replace('/', '\\');
              value = value.Replace('/', '\\');
              break;
            case Syntax.UnixPath:
              caption = caption.Replace('\\', '/');
              value = value.Replace('\\', '/');
              break;
            }
            if(null != menu && null != clickHandler && !string.IsNullOrEmpty(caption)) {
              BarButtonItem button = new BarButtonItem(menu.Manager, caption);
              button.Id = option.Id;
              button.Tag = new EvaluateOption(option, value);
              button.ItemClick += clickHandler;
              if(string.IsNullOrEmpty(option.Menu)) {
                menu.ItemLinks.Add(button, beginGroup);
              }
              else {
                if(string.IsNullOrEmpty(option.SubMenu)) {
                  // Options share a submenu only when they are consecutive. A new menu also drops
                  // the current second-level submenu, so a repeated submenu caption under it gets
                  // a fresh item.
                  if((null == subMenus[0]) || (subMenus[0].Caption != option.Menu)) {
                    subMenus[0] = new BarSubItem(menu.Manager, option.Menu);
                    subMenus[1] = null;
                    menu.ItemLinks.Add(subMenus[0], beginGroup);
                  }
                  subMenus[0].ItemLinks.Add(button);
                }
                else {
                  if((null == subMenus[1]) || (subMenus[1].Caption != option.SubMenu)) {
                    subMenus[1] = new BarSubItem(menu.Manager, option.SubMenu);
                    subMenus[0].ItemLinks.Add(subMenus[1]);
                  }
                  subMenus[1].ItemLinks.Add(button);
                }
              }
            }
            // Reset even when no button was added, so a group break applies only to the next shown
            // option.
            beginGroup = false;
          }
        }
      }
    }

    /// <summary>
    /// Quotes are dropped and &lt;Quote&gt; becomes a literal quote. A tag becomes its ShowValue if
    /// set, otherwise its Value. After the ShowValue pass the tag is gone, so the Value pass only
    /// acts for options without ShowValue.
    /// </summary>
    internal string Localize(string text)
    {
      string localizedText = text.Replace("\"", "").Replace("<Quote>", "\"");
      foreach(var option in Options()) {
        if(!string.IsNullOrEmpty(option.Tag)) {
          if(! string.IsNullOrEmpty(option.ShowValue)) {
            localizedText = localizedText.Replace(option.Tag, option.ShowValue);
          }
          localizedText = localizedText.Replace(option.Tag, option.Value);
        }
      }
      switch(this.SyntaxCheck()) {
      case Syntax.WindowsPath:
        return localizedText.Replace('/', '\\');
      case Syntax.UnixPath:
        return localizedText.Replace('\\', '/');
      default:
        return localizedText;
      }
    }

    /// <summary>
    /// Reverse of Localize: options are undone from last to first, ShowValue before Value, and each
    /// match becomes a quoted tag. For an option &lt;A&gt; with Value {A}, "{A}x" becomes
    /// &lt;A&gt;"x".
    /// </summary>
    internal string Normalize(string localizedText)
    {
      if(string.IsNullOrEmpty(localizedText)) {
        return string.Empty;
      }
      if(-1 != localizedText.IndexOf('"')) {
        throw new Exception();
      }
      string text = localizedText;
      text = text.Replace("\"", "\"<Quote>\"");
      int optionIndex = Options().Length;
      while(--optionIndex >= 0) {
        EvaluateOption option = Options()[optionIndex];
        if(!string.IsNullOrEmpty(option.Tag)) {
          if(!string.IsNullOrEmpty(option.ShowValue)) {
            text = text.Replace(option.ShowValue, string.Format("\"{0}\"", option.Tag));
          }
          text = text.Replace(option.Value, string.Format("\"{0}\"", option.Tag));
        }
      }
      if(localizedText.StartsWith("{") && text.StartsWith("\"<"))
        text = text.Substring(1);
      else
        text = "\"" + text;
      if(localizedText.EndsWith("}") && text.EndsWith(">\""))
        text = text.Substring(0, text.Length - 1);
      else
        text += "\"";
      // Adjacent tags lose the empty literal between them: <A>""<B> becomes <A><B>.
      text = text.Replace(">\"\"<", "><");
      // A '{' left after all substitutions is rejected.
      if(text.Contains("{")) {
        throw new Exception();
      }
      return text;
    }

    /// <summary>
    /// Inserts ShowValue, or else Value, at the caret in place of any selection; an option with
    /// neither clears the whole text.
    /// </summary>
    internal static void UpdateText(TextEdit textControl, BarItem button)
    {
      string text = ((EvaluateOption)(button.Tag)).ShowValue;
      if(string.IsNullOrEmpty(text)) {
        text = ((EvaluateOption)(button.Tag)).Value;
      }
      if(string.IsNullOrEmpty(text)) {
        textControl.Text = string.Empty;
      }
      else {
        textControl.SelectedText = text;
      }
    }

    internal static void ToolTip(BarManager barManager, BarItemLink buttonLink)
    {
      // Help shows only for links inside a menu whose item carries an option.
      string text = ((null != buttonLink) && buttonLink.IsLinkInMenu && (null != buttonLink.Item.Tag)) ? ((EvaluateOption)(buttonLink.Item.Tag)).Help : string.Empty;
      if(string.IsNullOrEmpty(text)) {
        barManager.GetToolTipController().HideHint();
      }
      else {
        ToolTipControllerShowEventArgs e = new ToolTipControllerShowEventArgs();
        e.ToolTipLocation = ToolTipLocation.RightBottom;
        e.SuperTip = new SuperToolTip();
        e.SuperTip.Items.Add(text);
        barManager.GetToolTipController().ShowHint(e);
      }
    }

    /// <summary>
    /// Wrapping in quotes and dropping doubled quotes puts literals at even and tags at odd split
    /// positions; "&gt;&lt;" is widened first so adjacent tags keep an empty literal.
    /// "C:\"&lt;A&gt;&lt;B&gt; gives &lt;A&gt; and &lt;B&gt;.
    /// </summary>
    internal string[] Tags(string text)
    {
      List<string> tags = new List<string>();
      if(0 < text.Length) {
        string[] parts = string.Format("\"{0}\"", text).Replace("\"\"", "").Replace("><", ">\"\"<").Split('\"');
        bool option = false;
        foreach(string part in parts) {
          if(option) {
            tags.Add(part);
          }
          option = !option;
        }
      }
      return tags.ToArray();
    }

    /// <summary>
    /// Same split as Tags; each tag is replaced through OptionValue and an unknown tag throws. Path
    /// syntaxes are trimmed, get unified separators and must not end with one.
    /// </summary>
    protected string Evaluate(string text)
    {
      string evaluatedText = string.Empty;
      if(0 < text.Length) {
        string[] parts = string.Format("\"{0}\"", text).Replace("\"\"", "").Replace("><", ">\"\"<").Split('\"');
        bool option = false;
        foreach(string part in parts) {
          if(option) {
            string value = this.OptionValue(part);
            if(null == value) {
              throw new Exception();
            }
            evaluatedText += value;
          }
          else { 
            evaluatedText += part;
          }
          option = !option;
        }
        // An odd quote count leaves an even number of parts, ending with option false.
        if(!option) {
          throw new Exception();
        }
        switch(this.SyntaxCheck()) {
        case Syntax.WindowsPath:
          evaluatedText = evaluatedText.Trim();
          evaluatedText = evaluatedText.Replace('/', '\\');
          if(evaluatedText.EndsWith(@"\")) {
            throw new Exception();
          }
          break;
        case Syntax.UnixPath:
          evaluatedText = evaluatedText.Trim();
          evaluatedText = evaluatedText.Replace('\\', '/');
          if(evaluatedText.EndsWith(@"/")) {
            throw new Exception();
          }
          break;
        }
      }
      return evaluatedText;
    }

    internal string OptionValue(string tag)
    {
      if("<Quote>" == tag)
        return "\"";
      return OptionValue(tag, false);
    }

    #region Static
    /// <summary>
    /// Only when allowAllFields is false must the list exist and the index be below its count.
    /// </summary>
    internal static string GetValue(IList<string> indexFieldValues, int indexFieldIndex, bool allowAllFields)
    {
      if(!allowAllFields)
      {
        if((null == indexFieldValues) || (indexFieldIndex >= indexFieldValues.Count))
        {
          throw new Exception();
        }
      }
      return Utilities.GetValue(indexFieldValues, indexFieldIndex);
    }
    #endregion
  }
}
