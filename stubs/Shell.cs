// Stand-in for the phone's Microsoft.Phone.Shell. The desktop has no screen lock to hold off, so
// the idle detection mode is only kept.
namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode
    {
        Enabled,
        Disabled
    }

    public class PhoneApplicationService
    {
        public static PhoneApplicationService Current { get; } = new PhoneApplicationService();

        public IdleDetectionMode UserIdleDetectionMode { get; set; }
    }
}
