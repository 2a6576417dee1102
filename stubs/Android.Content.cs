// Stand-in for Android's namespace Android.Content, imported by PushCache.cs: no Android host runs here.
namespace Android.Content
{
    public class Context
    {
    }
}
