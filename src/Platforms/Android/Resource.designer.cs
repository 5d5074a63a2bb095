using _Microsoft.Android.Resource.Designer;

namespace LordaNo {
    public class Resource : ResourceConstant {
    }
}
