/*
 * Exposes the Java class com/daldavex/widget/BadgeView, a TextView subclass, to managed code. Each
 * constructor, property and method forwards to the Java member through JNI, looking up the Java
 * method ID the first time and caching it in a static field. Each member's static delegate field,
 * Get...Handler method and n_ method form the reverse path: Java calls into the managed wrapper,
 * which runs the virtual managed member, so overrides in C# subclasses take effect. Every call
 * compares GetType() with ThresholdType to choose between a virtual and a non-virtual Java call.
 */
#pragma warning disable 1591

using System;
using Android.Runtime;

namespace Com.Daldavex.Widget {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.daldavex.widget']/class[@name='BadgeView']"
	[global::Android.Runtime.RegisterAttribute ("com/daldavex/widget/BadgeView", DoNotGenerateAcw=true)]
	public class BadgeView : global::Android.Widget.TextView {
		/// <summary>
		/// Holds the JNI class reference once found; `new` hides TextView's members of the same
		/// name, so lookups in this class resolve against BadgeView's Java class rather than
		/// TextView's.
		/// </summary>
		internal static new IntPtr java_class_handle;
		/// <summary>
		/// FindClass fills java_class_handle through the ref argument on the first access, and
		/// later accesses reuse the stored handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return JNIEnv.FindClass ("com/daldavex/widget/BadgeView", ref java_class_handle);
			}
		}

		/// <summary>
		/// The Java class whose own implementation the non-virtual calls below target when this
		/// object is a managed subclass.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		/// <summary>
		/// Every member compares GetType() with this value: equal means a plain BadgeView, so a
		/// normal virtual Java call is used; anything else means a managed subclass.
		/// </summary>
		protected override global::System.Type ThresholdType {
			get { return typeof (BadgeView); }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer states whether the wrapper takes over
		/// the JNI reference in javaReference.
		/// </summary>
		protected BadgeView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Cached ID of the Java (Context, AttributeSet, int) constructor, filled only on the path
		/// where the runtime type is exactly BadgeView.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.daldavex.widget']/class[@name='BadgeView']/constructor[@name='BadgeView' and count(parameter)=3 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet'] and parameter[3][@type='int']]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", "")]
		public unsafe BadgeView (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1, int p2) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero Handle means a Java peer is already attached to this wrapper, so
			// returning here avoids creating a second Java object.
			if (Handle != IntPtr.Zero)
				return;

			// The JNI arguments live on the stack for this call only, in the order of the Java
			// signature: p0, p1, then p2.
			JValue* parms = stackalloc JValue[3];
			parms [0] = new JValue (p0);
			parms [1] = new JValue (p1);
			parms [2] = new JValue (p2);
			// For a managed subclass the Java object is created from the managed type and the
			// signature string, so it is an instance of the subclass's Java counterpart; the
			// cached ID for plain BadgeView would not fit that class.
			if (GetType () != typeof (BadgeView)) {
				// Allocating the object and binding it to this wrapper with SetHandle comes before
				// FinishCreateInstance runs the Java constructor, so the wrapper already owns the
				// handle when the constructor runs; TransferLocalRef hands the new local reference
				// over to the wrapper.
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", parms),
						JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;I)V", parms);
				return;
			}

			// The method ID is looked up once and then reused from the static field; "<init>" is
			// the JNI name of a constructor.
			if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;I)V");
			// Same start, bind, then finish order as the subclass branch, but through the cached
			// constructor ID on class_ref.
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I, parms),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_I, parms);
		}

		/// <summary>
		/// Cached ID of the Java (Context, AttributeSet) constructor; this constructor follows the
		/// same steps as the three-argument one with two JNI arguments.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.daldavex.widget']/class[@name='BadgeView']/constructor[@name='BadgeView' and count(parameter)=2 and parameter[1][@type='android.content.Context'] and parameter[2][@type='android.util.AttributeSet']]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Landroid/content/Context;Landroid/util/AttributeSet;)V", "")]
		public unsafe BadgeView (global::Android.Content.Context p0, global::Android.Util.IAttributeSet p1) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// Returns early when a Java peer is already attached.
			if (Handle != IntPtr.Zero)
				return;

			JValue* parms = stackalloc JValue[2];
			parms [0] = new JValue (p0);
			parms [1] = new JValue (p1);
			// Managed subclasses are created from their own type and signature, as in the
			// three-argument constructor.
			if (GetType () != typeof (BadgeView)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;Landroid/util/AttributeSet;)V", parms),
						JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;Landroid/util/AttributeSet;)V", parms);
				return;
			}

			if (id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;Landroid/util/AttributeSet;)V");
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, parms),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_Landroid_util_AttributeSet_, parms);
		}

		/// <summary>
		/// Cached ID of the Java (Context) constructor; this constructor follows the same steps
		/// with a single JNI argument.
		/// </summary>
		static IntPtr id_ctor_Landroid_content_Context_;
		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.daldavex.widget']/class[@name='BadgeView']/constructor[@name='BadgeView' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[global::Android.Runtime.RegisterAttribute (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe BadgeView (global::Android.Content.Context p0) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			JValue* parms = stackalloc JValue[1];
			parms [0] = new JValue (p0);
			// Subclass path: creation goes by runtime type, and the cached ID stays unused.
			if (GetType () != typeof (BadgeView)) {
				SetHandle (
						global::Android.Runtime.JNIEnv.StartCreateInstance (GetType (), "(Landroid/content/Context;)V", parms),
						JniHandleOwnership.TransferLocalRef);
				global::Android.Runtime.JNIEnv.FinishCreateInstance (Handle, "(Landroid/content/Context;)V", parms);
				return;
			}

			if (id_ctor_Landroid_content_Context_ == IntPtr.Zero)
				id_ctor_Landroid_content_Context_ = JNIEnv.GetMethodID (class_ref, "<init>", "(Landroid/content/Context;)V");
			SetHandle (
					global::Android.Runtime.JNIEnv.StartCreateInstance (class_ref, id_ctor_Landroid_content_Context_, parms),
					JniHandleOwnership.TransferLocalRef);
			JNIEnv.FinishCreateInstance (Handle, class_ref, id_ctor_Landroid_content_Context_, parms);
		}

		/// <summary>
		/// Holds the delegate that Java calls for getBadgeCount; the static field creates it only
		/// once and keeps it reachable while native code may still call it.
		/// </summary>
		static Delegate cb_getBadgeCount;
#pragma warning disable 0169
		/// <summary>
		/// Named as the third argument of the Register attribute on the BadgeCount getter, so the
		/// runtime can fetch the delegate when it registers native methods for a managed subclass.
		/// </summary>
		static Delegate GetGetBadgeCountHandler ()
		{
			if (cb_getBadgeCount == null)
				cb_getBadgeCount = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBadgeCount);
			return cb_getBadgeCount;
		}

		/// <summary>
		/// Entry point from Java: it finds the managed wrapper for native__this, reads the virtual
		/// BadgeCount so that a subclass override runs, and returns the result to Java as a new
		/// local JNI reference.
		/// </summary>
		static IntPtr n_GetBadgeCount (IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the reference to the Java object belongs to the calling JNI
			// frame, not to this wrapper.
			global::Com.Daldavex.Widget.BadgeView __this = global::Java.Lang.Object.GetObject<global::Com.Daldavex.Widget.BadgeView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.BadgeCount);
		}
#pragma warning restore 0169

		static IntPtr id_getBadgeCount;
		/// <summary>
		/// The Java getter returns a boxed java.lang.Integer object, not a primitive int, so the
		/// result is wrapped as Java.Lang.Integer.
		/// </summary>
		public virtual global::Java.Lang.Integer BadgeCount {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.daldavex.widget']/class[@name='BadgeView']/method[@name='getBadgeCount' and count(parameter)=0]"
			[global::Android.Runtime.Register ("getBadgeCount", "()Ljava/lang/Integer;", "GetGetBadgeCountHandler")]
			get {
				if (id_getBadgeCount == IntPtr.Zero)
					id_getBadgeCount = JNIEnv.GetMethodID (class_ref, "getBadgeCount", "()Ljava/lang/Integer;");
				// A plain BadgeView takes the normal virtual call. A managed subclass instead
				// calls BadgeView's own Java implementation non-virtually: a virtual call would
				// reach the subclass's Java override, which routes back into managed code, and a
				// base call from a C# override would then recurse. The non-virtual method ID is
				// looked up on every call rather than cached.
				if (GetType () == ThresholdType)
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallObjectMethod (Handle, id_getBadgeCount), JniHandleOwnership.TransferLocalRef);
				else
					return global::Java.Lang.Object.GetObject<global::Java.Lang.Integer> (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBadgeCount", "()Ljava/lang/Integer;")), JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getBadgeGravity, created on first request.
		/// </summary>
		static Delegate cb_getBadgeGravity;
#pragma warning disable 0169
		static Delegate GetGetBadgeGravityHandler ()
		{
			if (cb_getBadgeGravity == null)
				cb_getBadgeGravity = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, int>) n_GetBadgeGravity);
			return cb_getBadgeGravity;
		}

		/// <summary>
		/// Returns the primitive int from the virtual BadgeGravity getter straight to Java, so no
		/// reference conversion is needed.
		/// </summary>
		static int n_GetBadgeGravity (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Daldavex.Widget.BadgeView __this = global::Java.Lang.Object.GetObject<global::Com.Daldavex.Widget.BadgeView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.BadgeGravity;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for Java calls to setBadgeGravity(int).
		/// </summary>
		static Delegate cb_setBadgeGravity_I;
#pragma warning disable 0169
		static Delegate GetSetBadgeGravity_IHandler ()
		{
			if (cb_setBadgeGravity_I == null)
				cb_setBadgeGravity_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetBadgeGravity_I);
			return cb_setBadgeGravity_I;
		}

		/// <summary>
		/// Assigns through the virtual setter, so a managed override of BadgeGravity sees values
		/// that Java sets.
		/// </summary>
		static void n_SetBadgeGravity_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Daldavex.Widget.BadgeView __this = global::Java.Lang.Object.GetObject<global::Com.Daldavex.Widget.BadgeView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.BadgeGravity = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// The getter and setter each have their own lazily cached method ID, because they are
		/// separate Java methods.
		/// </summary>
		static IntPtr id_getBadgeGravity;
		static IntPtr id_setBadgeGravity_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.daldavex.widget']/class[@name='BadgeView']/method[@name='getBadgeGravity' and count(parameter)=0]"
		public virtual unsafe int BadgeGravity {
			[global::Android.Runtime.Register ("getBadgeGravity", "()I", "GetGetBadgeGravityHandler")]
			get {
				if (id_getBadgeGravity == IntPtr.Zero)
					id_getBadgeGravity = JNIEnv.GetMethodID (class_ref, "getBadgeGravity", "()I");
				// Uses the same virtual or non-virtual choice as BadgeCount, with a primitive int
				// result.
				if (GetType () == ThresholdType)
					return JNIEnv.CallIntMethod (Handle, id_getBadgeGravity);
				else
					return JNIEnv.CallNonvirtualIntMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBadgeGravity", "()I"));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.daldavex.widget']/class[@name='BadgeView']/method[@name='setBadgeGravity' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("setBadgeGravity", "(I)V", "GetSetBadgeGravity_IHandler")]
			set {
				// The setter's ID is cached independently of the getter's.
				if (id_setBadgeGravity_I == IntPtr.Zero)
					id_setBadgeGravity_I = JNIEnv.GetMethodID (class_ref, "setBadgeGravity", "(I)V");
				// The single int argument goes on the stack as one JValue.
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				try {
					// Non-virtual for managed subclasses, as in the getters, so a base call from
					// an override does not loop back into managed code.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setBadgeGravity_I, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBadgeGravity", "(I)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to isHideOnNull.
		/// </summary>
		static Delegate cb_isHideOnNull;
#pragma warning disable 0169
		static Delegate GetIsHideOnNullHandler ()
		{
			if (cb_isHideOnNull == null)
				cb_isHideOnNull = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, bool>) n_IsHideOnNull);
			return cb_isHideOnNull;
		}

		/// <summary>
		/// Hands the Java boolean result back as a managed bool taken from the virtual HideOnNull
		/// getter.
		/// </summary>
		static bool n_IsHideOnNull (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Daldavex.Widget.BadgeView __this = global::Java.Lang.Object.GetObject<global::Com.Daldavex.Widget.BadgeView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.HideOnNull;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached delegate for Java calls to setHideOnNull(boolean).
		/// </summary>
		static Delegate cb_setHideOnNull_Z;
#pragma warning disable 0169
		static Delegate GetSetHideOnNull_ZHandler ()
		{
			if (cb_setHideOnNull_Z == null)
				cb_setHideOnNull_Z = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, bool>) n_SetHideOnNull_Z);
			return cb_setHideOnNull_Z;
		}

		/// <summary>
		/// The Java boolean arrives as p0 and is assigned through the virtual setter.
		/// </summary>
		static void n_SetHideOnNull_Z (IntPtr jnienv, IntPtr native__this, bool p0)
		{
			global::Com.Daldavex.Widget.BadgeView __this = global::Java.Lang.Object.GetObject<global::Com.Daldavex.Widget.BadgeView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.HideOnNull = p0;
		}
#pragma warning restore 0169

		/// <summary>
		/// Separate cached IDs for isHideOnNull and setHideOnNull.
		/// </summary>
		static IntPtr id_isHideOnNull;
		static IntPtr id_setHideOnNull_Z;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.daldavex.widget']/class[@name='BadgeView']/method[@name='isHideOnNull' and count(parameter)=0]"
		public virtual unsafe bool HideOnNull {
			[global::Android.Runtime.Register ("isHideOnNull", "()Z", "GetIsHideOnNullHandler")]
			get {
				if (id_isHideOnNull == IntPtr.Zero)
					id_isHideOnNull = JNIEnv.GetMethodID (class_ref, "isHideOnNull", "()Z");
				// Virtual call for a plain BadgeView, non-virtual for subclasses.
				if (GetType () == ThresholdType)
					return JNIEnv.CallBooleanMethod (Handle, id_isHideOnNull);
				else
					return JNIEnv.CallNonvirtualBooleanMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "isHideOnNull", "()Z"));
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.daldavex.widget']/class[@name='BadgeView']/method[@name='setHideOnNull' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("setHideOnNull", "(Z)V", "GetSetHideOnNull_ZHandler")]
			set {
				// Looks up the setter ID on first use.
				if (id_setHideOnNull_Z == IntPtr.Zero)
					id_setHideOnNull_Z = JNIEnv.GetMethodID (class_ref, "setHideOnNull", "(Z)V");
				JValue* __args = stackalloc JValue [1];
				__args [0] = new JValue (value);
				try {
					// Forwards value to the Java setter using the same dispatch rule.
					if (GetType () == ThresholdType)
						JNIEnv.CallVoidMethod  (Handle, id_setHideOnNull_Z, __args);
					else
						JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setHideOnNull", "(Z)V"), __args);
				} finally {
				}
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to decrementBadgeCount(int).
		/// </summary>
		static Delegate cb_decrementBadgeCount_I;
#pragma warning disable 0169
		static Delegate GetDecrementBadgeCount_IHandler ()
		{
			if (cb_decrementBadgeCount_I == null)
				cb_decrementBadgeCount_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_DecrementBadgeCount_I);
			return cb_decrementBadgeCount_I;
		}

		/// <summary>
		/// Runs the virtual managed DecrementBadgeCount with p0 unchanged, so subclass overrides
		/// apply to calls that come from Java.
		/// </summary>
		static void n_DecrementBadgeCount_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Daldavex.Widget.BadgeView __this = global::Java.Lang.Object.GetObject<global::Com.Daldavex.Widget.BadgeView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.DecrementBadgeCount (p0);
		}
#pragma warning restore 0169

		static IntPtr id_decrementBadgeCount_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.daldavex.widget']/class[@name='BadgeView']/method[@name='decrementBadgeCount' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("decrementBadgeCount", "(I)V", "GetDecrementBadgeCount_IHandler")]
		public virtual unsafe void DecrementBadgeCount (int p0)
		{
			// Looks up the ID on first call only.
			if (id_decrementBadgeCount_I == IntPtr.Zero)
				id_decrementBadgeCount_I = JNIEnv.GetMethodID (class_ref, "decrementBadgeCount", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			try {
				// p0 is passed to Java as is.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_decrementBadgeCount_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "decrementBadgeCount", "(I)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to getBadgeMargin.
		/// </summary>
		static Delegate cb_getBadgeMargin;
#pragma warning disable 0169
		static Delegate GetGetBadgeMarginHandler ()
		{
			if (cb_getBadgeMargin == null)
				cb_getBadgeMargin = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr>) n_GetBadgeMargin);
			return cb_getBadgeMargin;
		}

		/// <summary>
		/// NewArray turns the managed int[] into a new Java int array and returns it to Java as a
		/// local reference.
		/// </summary>
		static IntPtr n_GetBadgeMargin (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Daldavex.Widget.BadgeView __this = global::Java.Lang.Object.GetObject<global::Com.Daldavex.Widget.BadgeView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.NewArray (__this.GetBadgeMargin ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Cached ID for getBadgeMargin, whose JNI return type is an int array.
		/// </summary>
		static IntPtr id_getBadgeMargin;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.daldavex.widget']/class[@name='BadgeView']/method[@name='getBadgeMargin' and count(parameter)=0]"
		[global::Android.Runtime.Register ("getBadgeMargin", "()[I", "GetGetBadgeMarginHandler")]
		public virtual int[] GetBadgeMargin ()
		{
			if (id_getBadgeMargin == IntPtr.Zero)
				id_getBadgeMargin = JNIEnv.GetMethodID (class_ref, "getBadgeMargin", "()[I");
			try {
				// GetArray turns the returned Java int[] into a managed int[]; TransferLocalRef
				// gives it ownership of the local reference from CallObjectMethod.
				if (GetType () == ThresholdType)
					return (int[]) JNIEnv.GetArray (JNIEnv.CallObjectMethod (Handle, id_getBadgeMargin), JniHandleOwnership.TransferLocalRef, typeof (int));
				else
					return (int[]) JNIEnv.GetArray (JNIEnv.CallNonvirtualObjectMethod (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "getBadgeMargin", "()[I")), JniHandleOwnership.TransferLocalRef, typeof (int));
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to incrementBadgeCount(int).
		/// </summary>
		static Delegate cb_incrementBadgeCount_I;
#pragma warning disable 0169
		static Delegate GetIncrementBadgeCount_IHandler ()
		{
			if (cb_incrementBadgeCount_I == null)
				cb_incrementBadgeCount_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_IncrementBadgeCount_I);
			return cb_incrementBadgeCount_I;
		}

		/// <summary>
		/// Runs the virtual managed IncrementBadgeCount with p0.
		/// </summary>
		static void n_IncrementBadgeCount_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Daldavex.Widget.BadgeView __this = global::Java.Lang.Object.GetObject<global::Com.Daldavex.Widget.BadgeView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.IncrementBadgeCount (p0);
		}
#pragma warning restore 0169

		static IntPtr id_incrementBadgeCount_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.daldavex.widget']/class[@name='BadgeView']/method[@name='incrementBadgeCount' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("incrementBadgeCount", "(I)V", "GetIncrementBadgeCount_IHandler")]
		public virtual unsafe void IncrementBadgeCount (int p0)
		{
			// Looks up the ID on first use.
			if (id_incrementBadgeCount_I == IntPtr.Zero)
				id_incrementBadgeCount_I = JNIEnv.GetMethodID (class_ref, "incrementBadgeCount", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			try {
				// Virtual or non-virtual dispatch, as in the other members.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_incrementBadgeCount_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "incrementBadgeCount", "(I)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to setBackground(int, int).
		/// </summary>
		static Delegate cb_setBackground_II;
#pragma warning disable 0169
		static Delegate GetSetBackground_IIHandler ()
		{
			if (cb_setBackground_II == null)
				cb_setBackground_II = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int>) n_SetBackground_II);
			return cb_setBackground_II;
		}

		/// <summary>
		/// Both ints pass through in order to the virtual managed SetBackground.
		/// </summary>
		static void n_SetBackground_II (IntPtr jnienv, IntPtr native__this, int p0, int p1)
		{
			global::Com.Daldavex.Widget.BadgeView __this = global::Java.Lang.Object.GetObject<global::Com.Daldavex.Widget.BadgeView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetBackground (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// This two-int overload has its own JNI signature, (II)V, and so its own cached ID.
		/// </summary>
		static IntPtr id_setBackground_II;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.daldavex.widget']/class[@name='BadgeView']/method[@name='setBackground' and count(parameter)=2 and parameter[1][@type='int'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("setBackground", "(II)V", "GetSetBackground_IIHandler")]
		public virtual unsafe void SetBackground (int p0, int p1)
		{
			if (id_setBackground_II == IntPtr.Zero)
				id_setBackground_II = JNIEnv.GetMethodID (class_ref, "setBackground", "(II)V");
			// p0 and p1 fill the two JValue slots in signature order.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			try {
				// Chooses the Java call the same way as the other members.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setBackground_II, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBackground", "(II)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to setBadgeCount(int).
		/// </summary>
		static Delegate cb_setBadgeCount_I;
#pragma warning disable 0169
		static Delegate GetSetBadgeCount_IHandler ()
		{
			if (cb_setBadgeCount_I == null)
				cb_setBadgeCount_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetBadgeCount_I);
			return cb_setBadgeCount_I;
		}

		/// <summary>
		/// Runs the virtual managed SetBadgeCount with p0.
		/// </summary>
		static void n_SetBadgeCount_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Daldavex.Widget.BadgeView __this = global::Java.Lang.Object.GetObject<global::Com.Daldavex.Widget.BadgeView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetBadgeCount (p0);
		}
#pragma warning restore 0169

		static IntPtr id_setBadgeCount_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.daldavex.widget']/class[@name='BadgeView']/method[@name='setBadgeCount' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setBadgeCount", "(I)V", "GetSetBadgeCount_IHandler")]
		public virtual unsafe void SetBadgeCount (int p0)
		{
			// Looks up the ID on first use.
			if (id_setBadgeCount_I == IntPtr.Zero)
				id_setBadgeCount_I = JNIEnv.GetMethodID (class_ref, "setBadgeCount", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			try {
				// Forwards p0 under the usual dispatch rule.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setBadgeCount_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBadgeCount", "(I)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the one-int setBadgeMargin overload.
		/// </summary>
		static Delegate cb_setBadgeMargin_I;
#pragma warning disable 0169
		static Delegate GetSetBadgeMargin_IHandler ()
		{
			if (cb_setBadgeMargin_I == null)
				cb_setBadgeMargin_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int>) n_SetBadgeMargin_I);
			return cb_setBadgeMargin_I;
		}

		/// <summary>
		/// Calls the one-argument managed SetBadgeMargin overload, which is chosen by the argument
		/// count.
		/// </summary>
		static void n_SetBadgeMargin_I (IntPtr jnienv, IntPtr native__this, int p0)
		{
			global::Com.Daldavex.Widget.BadgeView __this = global::Java.Lang.Object.GetObject<global::Com.Daldavex.Widget.BadgeView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetBadgeMargin (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// The one-int and four-int setBadgeMargin overloads differ only in JNI signature, so each
		/// has its own ID, delegate and handler.
		/// </summary>
		static IntPtr id_setBadgeMargin_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.daldavex.widget']/class[@name='BadgeView']/method[@name='setBadgeMargin' and count(parameter)=1 and parameter[1][@type='int']]"
		[global::Android.Runtime.Register ("setBadgeMargin", "(I)V", "GetSetBadgeMargin_IHandler")]
		public virtual unsafe void SetBadgeMargin (int p0)
		{
			if (id_setBadgeMargin_I == IntPtr.Zero)
				id_setBadgeMargin_I = JNIEnv.GetMethodID (class_ref, "setBadgeMargin", "(I)V");
			JValue* __args = stackalloc JValue [1];
			__args [0] = new JValue (p0);
			try {
				// Dispatches with the (I)V signature.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setBadgeMargin_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBadgeMargin", "(I)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the four-int setBadgeMargin overload.
		/// </summary>
		static Delegate cb_setBadgeMargin_IIII;
#pragma warning disable 0169
		static Delegate GetSetBadgeMargin_IIIIHandler ()
		{
			if (cb_setBadgeMargin_IIII == null)
				cb_setBadgeMargin_IIII = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, int, int, int, int>) n_SetBadgeMargin_IIII);
			return cb_setBadgeMargin_IIII;
		}

		/// <summary>
		/// Passes p0 to p3 in order to the four-argument managed overload.
		/// </summary>
		static void n_SetBadgeMargin_IIII (IntPtr jnienv, IntPtr native__this, int p0, int p1, int p2, int p3)
		{
			global::Com.Daldavex.Widget.BadgeView __this = global::Java.Lang.Object.GetObject<global::Com.Daldavex.Widget.BadgeView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.SetBadgeMargin (p0, p1, p2, p3);
		}
#pragma warning restore 0169

		/// <summary>
		/// ID of the (IIII)V overload, cached apart from the one-int version.
		/// </summary>
		static IntPtr id_setBadgeMargin_IIII;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.daldavex.widget']/class[@name='BadgeView']/method[@name='setBadgeMargin' and count(parameter)=4 and parameter[1][@type='int'] and parameter[2][@type='int'] and parameter[3][@type='int'] and parameter[4][@type='int']]"
		[global::Android.Runtime.Register ("setBadgeMargin", "(IIII)V", "GetSetBadgeMargin_IIIIHandler")]
		public virtual unsafe void SetBadgeMargin (int p0, int p1, int p2, int p3)
		{
			if (id_setBadgeMargin_IIII == IntPtr.Zero)
				id_setBadgeMargin_IIII = JNIEnv.GetMethodID (class_ref, "setBadgeMargin", "(IIII)V");
			// The four arguments take four JValue slots in the order p0, p1, p2, p3; any
			// reordering here would change which Java parameter gets which value.
			JValue* __args = stackalloc JValue [4];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			__args [2] = new JValue (p2);
			__args [3] = new JValue (p3);
			try {
				// Dispatches with the (IIII)V signature.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setBadgeMargin_IIII, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setBadgeMargin", "(IIII)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to setTargetView(View).
		/// </summary>
		static Delegate cb_setTargetView_Landroid_view_View_;
#pragma warning disable 0169
		static Delegate GetSetTargetView_Landroid_view_View_Handler ()
		{
			if (cb_setTargetView_Landroid_view_View_ == null)
				cb_setTargetView_Landroid_view_View_ = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr>) n_SetTargetView_Landroid_view_View_);
			return cb_setTargetView_Landroid_view_View_;
		}

		/// <summary>
		/// Turns both JNI references into managed wrappers without taking ownership, then calls the
		/// virtual managed SetTargetView.
		/// </summary>
		static void n_SetTargetView_Landroid_view_View_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Daldavex.Widget.BadgeView __this = global::Java.Lang.Object.GetObject<global::Com.Daldavex.Widget.BadgeView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Views.View p0 = global::Java.Lang.Object.GetObject<global::Android.Views.View> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetTargetView (p0);
		}
#pragma warning restore 0169

		/// <summary>
		/// ID for the View overload, kept apart from the TabWidget overload by signature.
		/// </summary>
		static IntPtr id_setTargetView_Landroid_view_View_;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.daldavex.widget']/class[@name='BadgeView']/method[@name='setTargetView' and count(parameter)=1 and parameter[1][@type='android.view.View']]"
		[global::Android.Runtime.Register ("setTargetView", "(Landroid/view/View;)V", "GetSetTargetView_Landroid_view_View_Handler")]
		public virtual unsafe void SetTargetView (global::Android.Views.View p0)
		{
			if (id_setTargetView_Landroid_view_View_ == IntPtr.Zero)
				id_setTargetView_Landroid_view_View_ = JNIEnv.GetMethodID (class_ref, "setTargetView", "(Landroid/view/View;)V");
			JValue* __args = stackalloc JValue [1];
			// The managed View is passed as a JValue that holds its JNI handle.
			__args [0] = new JValue (p0);
			try {
				// Dispatch follows the same rule as the other members.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setTargetView_Landroid_view_View_, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTargetView", "(Landroid/view/View;)V"), __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for Java calls to setTargetView(TabWidget, int).
		/// </summary>
		static Delegate cb_setTargetView_Landroid_widget_TabWidget_I;
#pragma warning disable 0169
		static Delegate GetSetTargetView_Landroid_widget_TabWidget_IHandler ()
		{
			if (cb_setTargetView_Landroid_widget_TabWidget_I == null)
				cb_setTargetView_Landroid_widget_TabWidget_I = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr, IntPtr, int>) n_SetTargetView_Landroid_widget_TabWidget_I);
			return cb_setTargetView_Landroid_widget_TabWidget_I;
		}

		/// <summary>
		/// Wraps native_p0 as a managed TabWidget and passes it, together with p1, to the virtual
		/// managed overload.
		/// </summary>
		static void n_SetTargetView_Landroid_widget_TabWidget_I (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, int p1)
		{
			global::Com.Daldavex.Widget.BadgeView __this = global::Java.Lang.Object.GetObject<global::Com.Daldavex.Widget.BadgeView> (jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			global::Android.Widget.TabWidget p0 = global::Java.Lang.Object.GetObject<global::Android.Widget.TabWidget> (native_p0, JniHandleOwnership.DoNotTransfer);
			__this.SetTargetView (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// ID for the (TabWidget, int) overload, cached apart from the View overload.
		/// </summary>
		static IntPtr id_setTargetView_Landroid_widget_TabWidget_I;
		// Metadata.xml XPath method reference: path="/api/package[@name='com.daldavex.widget']/class[@name='BadgeView']/method[@name='setTargetView' and count(parameter)=2 and parameter[1][@type='android.widget.TabWidget'] and parameter[2][@type='int']]"
		[global::Android.Runtime.Register ("setTargetView", "(Landroid/widget/TabWidget;I)V", "GetSetTargetView_Landroid_widget_TabWidget_IHandler")]
		public virtual unsafe void SetTargetView (global::Android.Widget.TabWidget p0, int p1)
		{
			if (id_setTargetView_Landroid_widget_TabWidget_I == IntPtr.Zero)
				id_setTargetView_Landroid_widget_TabWidget_I = JNIEnv.GetMethodID (class_ref, "setTargetView", "(Landroid/widget/TabWidget;I)V");
			// The TabWidget reference and the int fill the two slots in signature order.
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (p0);
			__args [1] = new JValue (p1);
			try {
				// Chooses between a virtual and a non-virtual call as everywhere else in the
				// class.
				if (GetType () == ThresholdType)
					JNIEnv.CallVoidMethod  (Handle, id_setTargetView_Landroid_widget_TabWidget_I, __args);
				else
					JNIEnv.CallNonvirtualVoidMethod  (Handle, ThresholdClass, JNIEnv.GetMethodID (ThresholdClass, "setTargetView", "(Landroid/widget/TabWidget;I)V"), __args);
			} finally {
			}
		}

	}
}
#pragma warning restore 1591
