/// <summary>
/// Base of the reporters that print a parse's diagnostics.
/// </summary>
internal abstract class ReporterBase
{
}
