/*
 * Write-only text sink that implementers assign text to.
 */
namespace App
{
    internal interface ITextTarget
    {
        string Text { set; }
    }
}
