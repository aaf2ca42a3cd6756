// Test helper: Data.cs names System.Windows.Media.Color (Tags), which WPF holds and .NET on
// Linux lacks. This empty struct lets Data.cs compile here; no test uses it.
namespace System.Windows.Media
{
    public struct Color
    {
    }
}
