// Stand-ins for the managed wrappers of the Fabric (Crashlytics) Android SDK binding, which is not
// available here. __TypeRegistrations maps JNI class names to these types by name, so they sit in
// this assembly; they have no members.

namespace Bindings.FabricSdk
{
    /// <summary>
    /// Every class here derives directly from object and declares nothing, so none can be cast to
    /// another, whatever the names suggest, and each has only the default public parameterless
    /// constructor.
    /// </summary>
    public class ActivityLifecycleManager
    {
        /// <summary>
        /// As a nested type it is found by string as
        /// Bindings.FabricSdk.ActivityLifecycleManager+Callbacks, with a plus sign before the inner
        /// name rather than a dot.
        /// </summary>
        public class Callbacks { }
    }
    public class BuildConfig { }
    public class DefaultLogger { }
    public class Fabric
    {
        /// <summary>
        /// Looked up by string as Bindings.FabricSdk.Fabric+Builder, so renaming it or moving it
        /// out of Fabric changes that name.
        /// </summary>
        public class Builder { }
    }
    public class FabricContext { }
    public class FabricKitsFinder { }
    public class InitializationCallbackEmpty { }
    /// <summary>
    /// Despite its name it derives from object, not System.Exception, so C# code can neither throw
    /// nor catch it; the same holds for the other exception-named classes here.
    /// </summary>
    public class InitializationException { }
    public class InitializationTask { }
    public class Kit { }
    public class KitInfo { }
    public class Onboarding { }
    public class SilentLogger { }
}

namespace Bindings.FabricSdk.Services.Cache
{
    /// <summary>
    /// It is not declared abstract, so it can be created with new, and MemoryValueCache does not
    /// inherit from it.
    /// </summary>
    public class AbstractValueCache { }
    public class MemoryValueCache { }
}

namespace Bindings.FabricSdk.Services.Common
{
    public class AbstractSpiCall { }
    public class AdvertisingInfo { }
    public class AdvertisingInfoProvider { }
    public class AdvertisingInfoReflectionStrategy { }
    public class AdvertisingInfoServiceStrategy { }
    public class ApiKey { }
    public class BackgroundPriorityRunnable { }
    public class CommonUtils
    {
        public class Architecture { }
    }
    public class Crash
    {
        /// <summary>
        /// Its full name is Bindings.FabricSdk.Services.Common.Crash+FatalException, and
        /// LoggedException below follows the same pattern.
        /// </summary>
        public class FatalException { }
        public class LoggedException { }
    }
    public class DeliveryMechanism { }
    public class ExecutorUtils { }
    public class FirebaseInfo { }
    public class IdManager
    {
        /// <summary>
        /// This is a class, not an enum, so it carries no named values to compare against;
        /// AsyncTask.Status is the same.
        /// </summary>
        public class DeviceIdentifierType { }
    }
    public class InstallerPackageNameProvider { }
    public class QueueFile
    {
        public class Element { }
    }
    public class ResponseParser { }
    public class SafeToast { }
    public class SystemCurrentTimeProvider { }
    public class TimingMetric { }
}

namespace Bindings.FabricSdk.Services.Concurrency
{
    public class AsyncTask
    {
        public class Status { }
    }
    public class DependencyPriorityBlockingQueue { }
    public class Priority { }
    public class PriorityAsyncTask { }
    public class PriorityCallable { }
    public class PriorityFutureTask { }
    public class PriorityRunnable { }
    public class PriorityTask { }
    public class PriorityThreadPoolExecutor
    {
        public class PriorityThreadFactory { }
    }
    public class UnmetDependencyException { }
}

namespace Bindings.FabricSdk.Services.Concurrency.Internal
{
    public class AbstractFuture
    {
        public class Sync { }
    }
    public class DefaultRetryPolicy { }
    public class ExponentialBackoff { }
    public class RetryFuture { }
    public class RetryState { }
    public class RetryThreadPoolExecutor { }
}

namespace Bindings.FabricSdk.Services.Events
{
    public class DisabledEventsStrategy { }
    public class EnabledEventsStrategy { }
    public class EventsFilesManager
    {
        public class FileWithTimestamp { }
    }
    public class EventsHandler { }
    public class GZIPQueueFileEventStorage { }
    public class QueueFileEventStorage { }
    public class TimeBasedFileRollOverRunnable { }
}

namespace Bindings.FabricSdk.Services.Network
{
    public class CertificateChainCleaner { }
    public class DefaultHttpRequestFactory { }
    /// <summary>
    /// System.Net.Http also has an HttpMethod, so a file importing both namespaces must qualify or
    /// alias the name.
    /// </summary>
    public class HttpMethod { }
    public class HttpRequest
    {
        /// <summary>
        /// It is unrelated to Convert.ToBase64String; being nested, it is reached as
        /// HttpRequest.Base64.
        /// </summary>
        public class Base64 { }
        public class CloseOperation { }
        public class FlushOperation { }
        public class HttpRequestException { }
        public class Operation { }
        public class RequestOutputStream { }
    }
    public class NetworkUtils { }
    public class PinningTrustManager { }
    public class SystemKeyStore { }
    public class UrlUtils { }
}

namespace Bindings.FabricSdk.Services.Persistence
{
    /// <summary>
    /// The persistence, settings and network classes likewise hold no state, so creating one does
    /// nothing beyond allocating an object.
    /// </summary>
    public class FileStoreImpl { }
    public class PreferenceStoreImpl { }
    public class PreferenceStoreStrategy { }
}

namespace Bindings.FabricSdk.Services.Settings
{
    public class AbstractAppSpiCall { }
    public class AnalyticsSettingsData { }
    public class AppIconSettingsData { }
    public class AppRequestData { }
    public class AppSettingsData { }
    public class BetaSettingsData { }
    public class CreateAppSpiCall { }
    public class DefaultCachedSettingsIo { }
    public class DefaultSettingsController { }
    public class DefaultSettingsJsonTransform { }
    public class DefaultSettingsSpiCall { }
    public class FabricSettings
    {
        /// <summary>
        /// It is found by string as Bindings.FabricSdk.Services.Settings.FabricSettings+LazyHolder.
        /// </summary>
        public class LazyHolder { }
    }
    public class FeaturesSettingsData { }
    public class IconRequest { }
    public class PromptSettingsData { }
    public class SessionSettingsData { }
    public class SettingsCacheBehavior { }
    public class SettingsData { }
    public class SettingsJsonConstants { }
    public class SettingsRequest { }
    public class UpdateAppSpiCall { }
}
