/*
 * One revision entry: version, date, editor, and lists of changes, additions and bug fixes.
 */
namespace garnolia.Interfaces;

public interface IRevision
{
    Version Name { get; }
    DateTime Date { get; }
    string Editor { get; }
    string[] Changed { get; }
    string[] New { get; }
    string[] Bugfix { get; }
    string GetVerbose();
}
