/*
 * Maps Java class names to managed types for nine Java packages by giving the type manager one
 * lookup delegate per package. RegisterPackages passes two parallel arrays: the package paths and
 * their matching converters. Each converter builds its package's table on its first call, caches
 * the table in a static field, and forwards the request to Lookup. Lookup asks
 * TypeManager.LookupTypeMapping for a managed type name and resolves it with Type.GetType, so a
 * miss at either step yields null. Outside this class, the private converters can be reached only
 * through the delegates RegisterPackages creates.
 */
using System;

namespace Java.Interop {

	/// <summary>
	/// Holds only static state: one lazily built mapping table per Java package and the converters
	/// that read those tables.
	/// </summary>
	class __TypeRegistrations {
		/// <summary>
		/// Each of these nine fields holds one package's table of "java/path/Name:Managed.Name"
		/// strings. A field stays null until its converter first runs, and the same array is then
		/// reused on every later lookup.
		/// </summary>
		static  string[]    package_io_fabric_sdk_android_mappings;
		static  string[]    package_io_fabric_sdk_android_services_cache_mappings;
		static  string[]    package_io_fabric_sdk_android_services_common_mappings;
		static  string[]    package_io_fabric_sdk_android_services_concurrency_mappings;
		static  string[]    package_io_fabric_sdk_android_services_concurrency_internal_mappings;
		static  string[]    package_io_fabric_sdk_android_services_events_mappings;
		static  string[]    package_io_fabric_sdk_android_services_network_mappings;
		static  string[]    package_io_fabric_sdk_android_services_persistence_mappings;
		static  string[]    package_io_fabric_sdk_android_services_settings_mappings;

		/// <summary>
		/// Gives the type manager the package list and a converter for each package in one call. No
		/// table is built here; each one is filled later, on demand.
		/// </summary>
		public static void RegisterPackages ()
		{
			// The two arrays pair up by position only. Index 0 is the root package and index 8 is
			// settings, and each package has its converter at the same index. Nothing here checks
			// that a path and its converter belong together. A new package therefore needs its
			// path and its converter inserted at the same index in both arrays.
			TypeManager.RegisterPackages (
					new string[]{"io/fabric/sdk/android", "io/fabric/sdk/android/services/cache", "io/fabric/sdk/android/services/common", "io/fabric/sdk/android/services/concurrency", "io/fabric/sdk/android/services/concurrency/internal", "io/fabric/sdk/android/services/events", "io/fabric/sdk/android/services/network", "io/fabric/sdk/android/services/persistence", "io/fabric/sdk/android/services/settings"},
					new Converter<string, Type>[]{new Converter<string, Type>(lookup_io_fabric_sdk_android_package), new Converter<string, Type>(lookup_io_fabric_sdk_android_services_cache_package), new Converter<string, Type>(lookup_io_fabric_sdk_android_services_common_package), new Converter<string, Type>(lookup_io_fabric_sdk_android_services_concurrency_package), new Converter<string, Type>(lookup_io_fabric_sdk_android_services_concurrency_internal_package), new Converter<string, Type>(lookup_io_fabric_sdk_android_services_events_package), new Converter<string, Type>(lookup_io_fabric_sdk_android_services_network_package), new Converter<string, Type>(lookup_io_fabric_sdk_android_services_persistence_package), new Converter<string, Type>(lookup_io_fabric_sdk_android_services_settings_package)}
			);
		}

		/// <summary>
		/// Shared by every converter. It turns one package's table and a requested Java name into a
		/// Type, or null when the name has no entry or the entry's managed name cannot be resolved.
		/// </summary>
		private static Type Lookup (string[] mappings, string javaType)
		{
			// Gets the full table and the Java name exactly as received. How the table is searched
			// is decided inside TypeManager; this method only acts on whether a string or null
			// comes back.
			var r = TypeManager.LookupTypeMapping (mappings, javaType);
			// Returning early means Type.GetType is never called with null, which would throw
			// ArgumentNullException instead of reporting a miss.
			if (r == null)
				return null;
			// The name is not assembly-qualified, so Type.GetType searches only the calling
			// assembly and the core library. It returns null when the type is not found, so a
			// mapped but unresolvable name also ends as null.
			return Type.GetType (r);
		}

		/// <summary>
		/// Converter for classes directly in the root package. klass is passed through unchanged,
		/// so its spelling must match the left side of an entry for the lookup to succeed.
		/// </summary>
		static Type lookup_io_fabric_sdk_android_package (string klass)
		{
			// The null check builds the table only on the first call; every later call skips
			// straight to Lookup with the cached array.
			if (package_io_fabric_sdk_android_mappings == null) {
				// Java names use slashes and a dollar sign for nested classes, and the managed
				// name follows the colon. The managed side is not a fixed rewrite:
				// ActivityLifecycleManager$Callbacks maps to the nested
				// ActivityLifecycleManager/Callbacks, while InitializationCallback$Empty maps to
				// the flat InitializationCallbackEmpty. Each entry has to be written by hand to
				// match the managed class.
				package_io_fabric_sdk_android_mappings = new string[]{"io/fabric/sdk/android/ActivityLifecycleManager:Bindings.FabricSdk.ActivityLifecycleManager", "io/fabric/sdk/android/ActivityLifecycleManager$Callbacks:Bindings.FabricSdk.ActivityLifecycleManager/Callbacks", "io/fabric/sdk/android/BuildConfig:Bindings.FabricSdk.BuildConfig", "io/fabric/sdk/android/DefaultLogger:Bindings.FabricSdk.DefaultLogger", "io/fabric/sdk/android/Fabric:Bindings.FabricSdk.Fabric", "io/fabric/sdk/android/Fabric$Builder:Bindings.FabricSdk.Fabric/Builder", "io/fabric/sdk/android/FabricContext:Bindings.FabricSdk.FabricContext", "io/fabric/sdk/android/FabricKitsFinder:Bindings.FabricSdk.FabricKitsFinder", "io/fabric/sdk/android/InitializationCallback$Empty:Bindings.FabricSdk.InitializationCallbackEmpty", "io/fabric/sdk/android/InitializationException:Bindings.FabricSdk.InitializationException", "io/fabric/sdk/android/InitializationTask:Bindings.FabricSdk.InitializationTask", "io/fabric/sdk/android/Kit:Bindings.FabricSdk.Kit", "io/fabric/sdk/android/KitInfo:Bindings.FabricSdk.KitInfo", "io/fabric/sdk/android/Onboarding:Bindings.FabricSdk.Onboarding", "io/fabric/sdk/android/SilentLogger:Bindings.FabricSdk.SilentLogger"};
			}
			// For a class absent from this table, the result is null, as it is for every other
			// converter.
			return Lookup (package_io_fabric_sdk_android_mappings, klass);
		}
		/// <summary>
		/// Same lazy pattern for the cache package, whose table is the smallest of the nine.
		/// </summary>
		static Type lookup_io_fabric_sdk_android_services_cache_package (string klass)
		{
			if (package_io_fabric_sdk_android_services_cache_mappings == null) {
				// Two entries; a lookup for any other name in this package returns null.
				package_io_fabric_sdk_android_services_cache_mappings = new string[]{"io/fabric/sdk/android/services/cache/AbstractValueCache:Bindings.FabricSdk.Services.Cache.AbstractValueCache", "io/fabric/sdk/android/services/cache/MemoryValueCache:Bindings.FabricSdk.Services.Cache.MemoryValueCache"};
			}
			return Lookup (package_io_fabric_sdk_android_services_cache_mappings, klass);
		}
		/// <summary>
		/// Same lazy pattern for the common package, which has the largest single table and so the
		/// longest list to keep in sync with the managed classes.
		/// </summary>
		static Type lookup_io_fabric_sdk_android_services_common_package (string klass)
		{
			if (package_io_fabric_sdk_android_services_common_mappings == null) {
				// Nested Java classes such as Crash$FatalException and QueueFile$Element each need
				// an entry of their own; the outer class's entry does not cover them.
				package_io_fabric_sdk_android_services_common_mappings = new string[]{"io/fabric/sdk/android/services/common/AbstractSpiCall:Bindings.FabricSdk.Services.Common.AbstractSpiCall", "io/fabric/sdk/android/services/common/AdvertisingInfo:Bindings.FabricSdk.Services.Common.AdvertisingInfo", "io/fabric/sdk/android/services/common/AdvertisingInfoProvider:Bindings.FabricSdk.Services.Common.AdvertisingInfoProvider", "io/fabric/sdk/android/services/common/AdvertisingInfoReflectionStrategy:Bindings.FabricSdk.Services.Common.AdvertisingInfoReflectionStrategy", "io/fabric/sdk/android/services/common/AdvertisingInfoServiceStrategy:Bindings.FabricSdk.Services.Common.AdvertisingInfoServiceStrategy", "io/fabric/sdk/android/services/common/ApiKey:Bindings.FabricSdk.Services.Common.ApiKey", "io/fabric/sdk/android/services/common/BackgroundPriorityRunnable:Bindings.FabricSdk.Services.Common.BackgroundPriorityRunnable", "io/fabric/sdk/android/services/common/CommonUtils:Bindings.FabricSdk.Services.Common.CommonUtils", "io/fabric/sdk/android/services/common/CommonUtils$Architecture:Bindings.FabricSdk.Services.Common.CommonUtils/Architecture", "io/fabric/sdk/android/services/common/Crash:Bindings.FabricSdk.Services.Common.Crash", "io/fabric/sdk/android/services/common/Crash$FatalException:Bindings.FabricSdk.Services.Common.Crash/FatalException", "io/fabric/sdk/android/services/common/Crash$LoggedException:Bindings.FabricSdk.Services.Common.Crash/LoggedException", "io/fabric/sdk/android/services/common/DeliveryMechanism:Bindings.FabricSdk.Services.Common.DeliveryMechanism", "io/fabric/sdk/android/services/common/ExecutorUtils:Bindings.FabricSdk.Services.Common.ExecutorUtils", "io/fabric/sdk/android/services/common/FirebaseInfo:Bindings.FabricSdk.Services.Common.FirebaseInfo", "io/fabric/sdk/android/services/common/IdManager:Bindings.FabricSdk.Services.Common.IdManager", "io/fabric/sdk/android/services/common/IdManager$DeviceIdentifierType:Bindings.FabricSdk.Services.Common.IdManager/DeviceIdentifierType", "io/fabric/sdk/android/services/common/InstallerPackageNameProvider:Bindings.FabricSdk.Services.Common.InstallerPackageNameProvider", "io/fabric/sdk/android/services/common/QueueFile:Bindings.FabricSdk.Services.Common.QueueFile", "io/fabric/sdk/android/services/common/QueueFile$Element:Bindings.FabricSdk.Services.Common.QueueFile/Element", "io/fabric/sdk/android/services/common/ResponseParser:Bindings.FabricSdk.Services.Common.ResponseParser", "io/fabric/sdk/android/services/common/SafeToast:Bindings.FabricSdk.Services.Common.SafeToast", "io/fabric/sdk/android/services/common/SystemCurrentTimeProvider:Bindings.FabricSdk.Services.Common.SystemCurrentTimeProvider", "io/fabric/sdk/android/services/common/TimingMetric:Bindings.FabricSdk.Services.Common.TimingMetric"};
			}
			// Returns the resolved type or null, exactly as Lookup produced it.
			return Lookup (package_io_fabric_sdk_android_services_common_mappings, klass);
		}

		/// <summary>
		/// Converter for the concurrency package itself. Classes in its internal subpackage have a
		/// separate path in RegisterPackages and a separate table below, not entries here.
		/// </summary>
		static Type lookup_io_fabric_sdk_android_services_concurrency_package (string klass)
		{
			if (package_io_fabric_sdk_android_services_concurrency_mappings == null) {
				// AsyncTask$Status and PriorityThreadPoolExecutor$PriorityThreadFactory are the
				// nested classes in this table. Their managed names keep the outer class and use a
				// slash before the inner name.
				package_io_fabric_sdk_android_services_concurrency_mappings = new string[]{"io/fabric/sdk/android/services/concurrency/AsyncTask:Bindings.FabricSdk.Services.Concurrency.AsyncTask", "io/fabric/sdk/android/services/concurrency/AsyncTask$Status:Bindings.FabricSdk.Services.Concurrency.AsyncTask/Status", "io/fabric/sdk/android/services/concurrency/DependencyPriorityBlockingQueue:Bindings.FabricSdk.Services.Concurrency.DependencyPriorityBlockingQueue", "io/fabric/sdk/android/services/concurrency/Priority:Bindings.FabricSdk.Services.Concurrency.Priority", "io/fabric/sdk/android/services/concurrency/PriorityAsyncTask:Bindings.FabricSdk.Services.Concurrency.PriorityAsyncTask", "io/fabric/sdk/android/services/concurrency/PriorityCallable:Bindings.FabricSdk.Services.Concurrency.PriorityCallable", "io/fabric/sdk/android/services/concurrency/PriorityFutureTask:Bindings.FabricSdk.Services.Concurrency.PriorityFutureTask", "io/fabric/sdk/android/services/concurrency/PriorityRunnable:Bindings.FabricSdk.Services.Concurrency.PriorityRunnable", "io/fabric/sdk/android/services/concurrency/PriorityTask:Bindings.FabricSdk.Services.Concurrency.PriorityTask", "io/fabric/sdk/android/services/concurrency/PriorityThreadPoolExecutor:Bindings.FabricSdk.Services.Concurrency.PriorityThreadPoolExecutor", "io/fabric/sdk/android/services/concurrency/PriorityThreadPoolExecutor$PriorityThreadFactory:Bindings.FabricSdk.Services.Concurrency.PriorityThreadPoolExecutor/PriorityThreadFactory", "io/fabric/sdk/android/services/concurrency/UnmetDependencyException:Bindings.FabricSdk.Services.Concurrency.UnmetDependencyException"};
			}
			// Hands the cached concurrency table to Lookup.
			return Lookup (package_io_fabric_sdk_android_services_concurrency_mappings, klass);
		}

		/// <summary>
		/// Converter for the internal subpackage, registered at index 4. A class moved between this
		/// package and its parent would need its entry moved between the two tables.
		/// </summary>
		static Type lookup_io_fabric_sdk_android_services_concurrency_internal_package (string klass)
		{
			if (package_io_fabric_sdk_android_services_concurrency_internal_mappings == null) {
				// Only AbstractFuture$Sync is nested here; every other entry is a top-level class.
				package_io_fabric_sdk_android_services_concurrency_internal_mappings = new string[]{"io/fabric/sdk/android/services/concurrency/internal/AbstractFuture:Bindings.FabricSdk.Services.Concurrency.Internal.AbstractFuture", "io/fabric/sdk/android/services/concurrency/internal/AbstractFuture$Sync:Bindings.FabricSdk.Services.Concurrency.Internal.AbstractFuture/Sync", "io/fabric/sdk/android/services/concurrency/internal/DefaultRetryPolicy:Bindings.FabricSdk.Services.Concurrency.Internal.DefaultRetryPolicy", "io/fabric/sdk/android/services/concurrency/internal/ExponentialBackoff:Bindings.FabricSdk.Services.Concurrency.Internal.ExponentialBackoff", "io/fabric/sdk/android/services/concurrency/internal/RetryFuture:Bindings.FabricSdk.Services.Concurrency.Internal.RetryFuture", "io/fabric/sdk/android/services/concurrency/internal/RetryState:Bindings.FabricSdk.Services.Concurrency.Internal.RetryState", "io/fabric/sdk/android/services/concurrency/internal/RetryThreadPoolExecutor:Bindings.FabricSdk.Services.Concurrency.Internal.RetryThreadPoolExecutor"};
			}
			// Hands the cached internal table to Lookup.
			return Lookup (package_io_fabric_sdk_android_services_concurrency_internal_mappings, klass);
		}

		/// <summary>
		/// Same lazy pattern for the events package.
		/// </summary>
		static Type lookup_io_fabric_sdk_android_services_events_package (string klass)
		{
			if (package_io_fabric_sdk_android_services_events_mappings == null) {
				// EventsFilesManager$FileWithTimestamp is the one nested class, mapped to
				// EventsFilesManager/FileWithTimestamp on the managed side.
				package_io_fabric_sdk_android_services_events_mappings = new string[]{"io/fabric/sdk/android/services/events/DisabledEventsStrategy:Bindings.FabricSdk.Services.Events.DisabledEventsStrategy", "io/fabric/sdk/android/services/events/EnabledEventsStrategy:Bindings.FabricSdk.Services.Events.EnabledEventsStrategy", "io/fabric/sdk/android/services/events/EventsFilesManager:Bindings.FabricSdk.Services.Events.EventsFilesManager", "io/fabric/sdk/android/services/events/EventsFilesManager$FileWithTimestamp:Bindings.FabricSdk.Services.Events.EventsFilesManager/FileWithTimestamp", "io/fabric/sdk/android/services/events/EventsHandler:Bindings.FabricSdk.Services.Events.EventsHandler", "io/fabric/sdk/android/services/events/GZIPQueueFileEventStorage:Bindings.FabricSdk.Services.Events.GZIPQueueFileEventStorage", "io/fabric/sdk/android/services/events/QueueFileEventStorage:Bindings.FabricSdk.Services.Events.QueueFileEventStorage", "io/fabric/sdk/android/services/events/TimeBasedFileRollOverRunnable:Bindings.FabricSdk.Services.Events.TimeBasedFileRollOverRunnable"};
			}
			// Hands the cached events table to Lookup.
			return Lookup (package_io_fabric_sdk_android_services_events_mappings, klass);
		}

		/// <summary>
		/// Same lazy pattern for the network package.
		/// </summary>
		static Type lookup_io_fabric_sdk_android_services_network_package (string klass)
		{
			if (package_io_fabric_sdk_android_services_network_mappings == null) {
				// Most nested entries here belong to HttpRequest, from Base64 through
				// RequestOutputStream. Each inner class is listed separately, with the slash form
				// on the managed side.
				package_io_fabric_sdk_android_services_network_mappings = new string[]{"io/fabric/sdk/android/services/network/CertificateChainCleaner:Bindings.FabricSdk.Services.Network.CertificateChainCleaner", "io/fabric/sdk/android/services/network/DefaultHttpRequestFactory:Bindings.FabricSdk.Services.Network.DefaultHttpRequestFactory", "io/fabric/sdk/android/services/network/HttpMethod:Bindings.FabricSdk.Services.Network.HttpMethod", "io/fabric/sdk/android/services/network/HttpRequest:Bindings.FabricSdk.Services.Network.HttpRequest", "io/fabric/sdk/android/services/network/HttpRequest$Base64:Bindings.FabricSdk.Services.Network.HttpRequest/Base64", "io/fabric/sdk/android/services/network/HttpRequest$CloseOperation:Bindings.FabricSdk.Services.Network.HttpRequest/CloseOperation", "io/fabric/sdk/android/services/network/HttpRequest$FlushOperation:Bindings.FabricSdk.Services.Network.HttpRequest/FlushOperation", "io/fabric/sdk/android/services/network/HttpRequest$HttpRequestException:Bindings.FabricSdk.Services.Network.HttpRequest/HttpRequestException", "io/fabric/sdk/android/services/network/HttpRequest$Operation:Bindings.FabricSdk.Services.Network.HttpRequest/Operation", "io/fabric/sdk/android/services/network/HttpRequest$RequestOutputStream:Bindings.FabricSdk.Services.Network.HttpRequest/RequestOutputStream", "io/fabric/sdk/android/services/network/NetworkUtils:Bindings.FabricSdk.Services.Network.NetworkUtils", "io/fabric/sdk/android/services/network/PinningTrustManager:Bindings.FabricSdk.Services.Network.PinningTrustManager", "io/fabric/sdk/android/services/network/SystemKeyStore:Bindings.FabricSdk.Services.Network.SystemKeyStore", "io/fabric/sdk/android/services/network/UrlUtils:Bindings.FabricSdk.Services.Network.UrlUtils"};
			}
			// Hands the cached network table to Lookup.
			return Lookup (package_io_fabric_sdk_android_services_network_mappings, klass);
		}

		/// <summary>
		/// Same lazy pattern for the persistence package, which has three entries.
		/// </summary>
		static Type lookup_io_fabric_sdk_android_services_persistence_package (string klass)
		{
			if (package_io_fabric_sdk_android_services_persistence_mappings == null) {
				// Every entry here is top-level, so each managed name is simply the namespace plus
				// the Java class name.
				package_io_fabric_sdk_android_services_persistence_mappings = new string[]{"io/fabric/sdk/android/services/persistence/FileStoreImpl:Bindings.FabricSdk.Services.Persistence.FileStoreImpl", "io/fabric/sdk/android/services/persistence/PreferenceStoreImpl:Bindings.FabricSdk.Services.Persistence.PreferenceStoreImpl", "io/fabric/sdk/android/services/persistence/PreferenceStoreStrategy:Bindings.FabricSdk.Services.Persistence.PreferenceStoreStrategy"};
			}
			// Hands the cached persistence table to Lookup.
			return Lookup (package_io_fabric_sdk_android_services_persistence_mappings, klass);
		}

		/// <summary>
		/// Converter for the settings package, registered at the last index, 8.
		/// </summary>
		static Type lookup_io_fabric_sdk_android_services_settings_package (string klass)
		{
			if (package_io_fabric_sdk_android_services_settings_mappings == null) {
				// The Java class Settings and its nested LazyHolder map to a managed class with a
				// different name. A managed name in this table therefore cannot be derived from
				// the Java name and must be copied from the actual managed class.
				package_io_fabric_sdk_android_services_settings_mappings = new string[]{"io/fabric/sdk/android/services/settings/AbstractAppSpiCall:Bindings.FabricSdk.Services.Settings.AbstractAppSpiCall", "io/fabric/sdk/android/services/settings/AnalyticsSettingsData:Bindings.FabricSdk.Services.Settings.AnalyticsSettingsData", "io/fabric/sdk/android/services/settings/AppIconSettingsData:Bindings.FabricSdk.Services.Settings.AppIconSettingsData", "io/fabric/sdk/android/services/settings/AppRequestData:Bindings.FabricSdk.Services.Settings.AppRequestData", "io/fabric/sdk/android/services/settings/AppSettingsData:Bindings.FabricSdk.Services.Settings.AppSettingsData", "io/fabric/sdk/android/services/settings/BetaSettingsData:Bindings.FabricSdk.Services.Settings.BetaSettingsData", "io/fabric/sdk/android/services/settings/CreateAppSpiCall:Bindings.FabricSdk.Services.Settings.CreateAppSpiCall", "io/fabric/sdk/android/services/settings/DefaultCachedSettingsIo:Bindings.FabricSdk.Services.Settings.DefaultCachedSettingsIo", "io/fabric/sdk/android/services/settings/DefaultSettingsController:Bindings.FabricSdk.Services.Settings.DefaultSettingsController", "io/fabric/sdk/android/services/settings/DefaultSettingsJsonTransform:Bindings.FabricSdk.Services.Settings.DefaultSettingsJsonTransform", "io/fabric/sdk/android/services/settings/DefaultSettingsSpiCall:Bindings.FabricSdk.Services.Settings.DefaultSettingsSpiCall", "io/fabric/sdk/android/services/settings/FeaturesSettingsData:Bindings.FabricSdk.Services.Settings.FeaturesSettingsData", "io/fabric/sdk/android/services/settings/IconRequest:Bindings.FabricSdk.Services.Settings.IconRequest", "io/fabric/sdk/android/services/settings/PromptSettingsData:Bindings.FabricSdk.Services.Settings.PromptSettingsData", "io/fabric/sdk/android/services/settings/SessionSettingsData:Bindings.FabricSdk.Services.Settings.SessionSettingsData", "io/fabric/sdk/android/services/settings/Settings:Bindings.FabricSdk.Services.Settings.FabricSettings", "io/fabric/sdk/android/services/settings/Settings$LazyHolder:Bindings.FabricSdk.Services.Settings.FabricSettings/LazyHolder", "io/fabric/sdk/android/services/settings/SettingsCacheBehavior:Bindings.FabricSdk.Services.Settings.SettingsCacheBehavior", "io/fabric/sdk/android/services/settings/SettingsData:Bindings.FabricSdk.Services.Settings.SettingsData", "io/fabric/sdk/android/services/settings/SettingsJsonConstants:Bindings.FabricSdk.Services.Settings.SettingsJsonConstants", "io/fabric/sdk/android/services/settings/SettingsRequest:Bindings.FabricSdk.Services.Settings.SettingsRequest", "io/fabric/sdk/android/services/settings/UpdateAppSpiCall:Bindings.FabricSdk.Services.Settings.UpdateAppSpiCall"};
			}
			// Last converter: resolves through the shared Lookup like the other eight, so a miss
			// here also comes back as null.
			return Lookup (package_io_fabric_sdk_android_services_settings_mappings, klass);
		}
	}
}
