/*
 * Describes a translated target file: its status, language direction and latest version ID.
 */
using Rws.LanguageCloud.Sdk;

namespace LorreRel.RWSModels;


public class TargetFile
{
    public string Id { get; set; }
    public string Name { get; set; }
    public string Status { get; set; }
    public LanguageDirection LanguageDirection { get; set; }
    public Version LatestVersion { get; set; }
}

/// <summary>
/// Inside this namespace, Version means this class, not System.Version.
/// </summary>
public class Version
{
    public string Id { get; set; }
}
