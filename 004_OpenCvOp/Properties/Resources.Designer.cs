namespace OpenCvOp.Properties
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCode()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("OpenCvOp.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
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

        internal static byte[] face_landmarker_Nx3x256x256
        {
            get
            {
                // A missing resource yields null, not an exception.
                object obj = ResourceManager.GetObject("face_landmarker_Nx3x256x256", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] opencv_face_detector
        {
            get
            {
                object obj = ResourceManager.GetObject("opencv_face_detector", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] opencv_face_detector_uint8
        {
            get
            {
                object obj = ResourceManager.GetObject("opencv_face_detector_uint8", resourceCulture);
                return ((byte[])(obj));
            }
        }

        internal static byte[] simple_modnet
        {
            get
            {
                object obj = ResourceManager.GetObject("simple_modnet", resourceCulture);
                return ((byte[])(obj));
            }
        }
    }
}
