using System;
using System.Collections.Generic;
using System.IO;

namespace Selraren.Formats.Ini {
  /// <summary>
  /// An INI file: "key=value" lines under "[section]" headers, the lines before the first header in
  /// the default section, and ";" or "#" starting a comment line. Sections are written back in the
  /// order they were first used.
  /// </summary>
  public class IniDocument {
    private readonly StringComparer comparer;
    private readonly List<IniSection> sections = new List<IniSection>();

    public IniSection DefaultSection { get; private set; }

    public IniDocument(StringComparer comparer)
    {
      this.comparer = comparer;
      DefaultSection = new IniSection(string.Empty, comparer);
    }

    /// <summary>
    /// A section that is not there yet is added, empty.
    /// </summary>
    public IniSection this[string name] {
      get {
        foreach (var section in sections) {
          if (comparer.Equals(section.Name, name))
            return section;
        }

        var added = new IniSection(name, comparer);

        sections.Add(added);

        return added;
      }
    }

    public static IniDocument Load(string path, StringComparer comparer)
    {
      var document = new IniDocument(comparer);
      var section = document.DefaultSection;

      foreach (var rawLine in System.IO.File.ReadAllLines(path)) {
        var line = rawLine.Trim();

        if (line.Length == 0 || line[0] == ';' || line[0] == '#')
          continue;

        if (line[0] == '[' && line[line.Length - 1] == ']') {
          section = document[line.Substring(1, line.Length - 2).Trim()];
          continue;
        }

        int equal = line.IndexOf('=');

        if (0 < equal)
          section[line.Substring(0, equal).Trim()] = line.Substring(equal + 1).Trim();
      }

      return document;
    }

    public void Save(string path)
    {
      using (var writer = new StreamWriter(path)) {
        DefaultSection.WriteTo(writer);

        foreach (var section in sections) {
          writer.WriteLine("[{0}]", section.Name);
          section.WriteTo(writer);
        }
      }
    }
  }

  public class IniSection {
    private readonly List<KeyValuePair<string, string>> entries = new List<KeyValuePair<string, string>>();
    private readonly StringComparer comparer;

    public string Name { get; private set; }

    internal IniSection(string name, StringComparer comparer)
    {
      Name = name;
      this.comparer = comparer;
    }

    /// <summary>
    /// Null for a key that is not there.
    /// </summary>
    public string this[string key] {
      get {
        int index = IndexOf(key);

        return index < 0 ? null : entries[index].Value;
      }
      set {
        int index = IndexOf(key);
        var entry = new KeyValuePair<string, string>(key, value);

        if (index < 0)
          entries.Add(entry);
        else
          entries[index] = entry;
      }
    }

    /// <summary>
    /// The converted value, or defaultValue when the key is not there.
    /// </summary>
    public T Get<T>(string key, T defaultValue, Converter<string, T> converter)
    {
      string value = this[key];

      return value == null ? defaultValue : converter(value);
    }

    private int IndexOf(string key)
    {
      return entries.FindIndex(entry => comparer.Equals(entry.Key, key));
    }

    internal void WriteTo(TextWriter writer)
    {
      foreach (var entry in entries)
        writer.WriteLine("{0}={1}", entry.Key, entry.Value);
    }
  }
}
