/// <summary>
/// Provides quick access to common information about this assembly and the project
/// it was built from (as of the latest build of that project; i.e. cached).
/// </summary>
[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Nerdbank.GitVersioning.Tasks", "3.6.133.12845")]
[global::System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
static class ThisAssembly
{
    /// <summary>
    /// Build configuration and version values stamped at build time for this assembly.
    /// </summary>
    internal const string AssemblyConfiguration = "Release";
    internal const string AssemblyFileVersion = "1.0.21.57609";
    internal const string AssemblyInformationalVersion = "1.0.21+e109f96a6a";
    internal const string AssemblyName = "Resto.Front.Api.ArcusPlugin";
    internal const string AssemblyTitle = "Resto.Front.Api.ArcusPlugin";
    internal const string AssemblyVersion = "1.0.0.0";
    /// <summary>
    /// Commit the build came from; useful to match logs against sources.
    /// </summary>
    internal const string GitCommitId = "e109f96a6ae01efd9f3fec99b536e8b5bc076739";
    /// <summary>
    /// Commit time as UTC ticks.
    /// </summary>
    internal static readonly global::System.DateTime GitCommitDate = new global::System.DateTime(639167033660000000, global::System.DateTimeKind.Utc);
    internal const bool IsPrerelease = false;
    internal const bool IsPublicRelease = true;
    internal const string RootNamespace = "Resto.Front.Api.ArcusPlugin";
}
