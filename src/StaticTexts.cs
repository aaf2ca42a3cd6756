/*
 * Two resource accessor classes with the same shape. Each one creates a ResourceManager for its
 * own embedded resource name on first access and then returns that same instance. Each also stores
 * an optional culture in its own static field. Neither class needs an instance, because all of
 * their state is static.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace obbevan
{
    /// <summary>
    /// Resource1 uses the base name "obbevan.Resource1". An embedded resource by that name must
    /// exist in the assembly, or a lookup through the manager throws
    /// MissingManifestResourceException.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resource1
    {

        /// <summary>
        /// This stays null until ResourceManager is first read.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        /// This stays null until Culture is set. In this code it is only stored and returned.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// The constructor is internal, and every member is static, so nothing outside the assembly
        /// creates instances.
        /// </summary>
        internal Resource1()
        {
        }

        /// Returns the cached ResourceManager instance used by this class.
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                // The check makes creation lazy, so the manager is created on the first read and
                // later reads reuse it.
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("obbevan.Resource1", typeof(Resource1).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
    /// <summary>
    /// Resource2 mirrors Resource1 but keeps separate static fields, so each class has its own
    /// cached manager and its own culture.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resource2
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resource2()
        {
        }

        /// Returns the cached ResourceManager instance used by this class.
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    // Resource2 has its own base name, "obbevan.Resource2", so its lookups read a
                    // different embedded resource than Resource1.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("obbevan.Resource2", typeof(Resource2).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            // Setting the culture here changes only Resource2's stored value and leaves
            // Resource1's unchanged.
            set
            {
                resourceCulture = value;
            }
        }
    }
}
