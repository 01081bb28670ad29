namespace DorvaRen.Client.LabelComparator.UI.Localization.RfTagFormStrings {
    using System;
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и др.
    /// </summary>
    // Этот класс был автоматически создан рассредоточивающим генератором StronglyTypedResourceBuilder
    // класс с помощью таких средств, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class RfTagFormStrings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal RfTagFormStrings() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("DorvaRen.Client.LabelComparator.UI.Localization.RfTagFormStrings.RfTagFormStrin" +
                            "gs", typeof(RfTagFormStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

		/// <summary>
		///   Ищет локализованную строку, похожую на Access.
		/// </summary>
		internal static string dgvFirstRfTag_Column_Access {
			get {
				return ResourceManager.GetString("dgvFirstRfTag_Column_Access", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Data Source.
		/// </summary>
		internal static string dgvFirstRfTag_Column_DataSource {
			get {
				return ResourceManager.GetString("dgvFirstRfTag_Column_DataSource", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Format.
		/// </summary>
		internal static string dgvFirstRfTag_Column_Format {
			get {
				return ResourceManager.GetString("dgvFirstRfTag_Column_Format", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Index.
		/// </summary>
		internal static string dgvFirstRfTag_Column_Index {
			get {
				return ResourceManager.GetString("dgvFirstRfTag_Column_Index", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Lock.
		/// </summary>
		internal static string dgvFirstRfTag_Column_Lock {
			get {
				return ResourceManager.GetString("dgvFirstRfTag_Column_Lock", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Type.
		/// </summary>
		internal static string dgvFirstRfTag_Column_Type {
			get {
				return ResourceManager.GetString("dgvFirstRfTag_Column_Type", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Value.
		/// </summary>
		internal static string dgvFirstRfTag_Column_Value {
			get {
				return ResourceManager.GetString("dgvFirstRfTag_Column_Value", resourceCulture);
			}
		}

		/// <summary>
		///   Ищет локализованную строку, похожую на Verify.
		/// </summary>
		internal static string dgvFirstRfTag_Column_Verify {
			get {
				return ResourceManager.GetString("dgvFirstRfTag_Column_Verify", resourceCulture);
			}
		}

        /// <summary>
        ///   Ищет локализованную строку, похожую на No Data.
        /// </summary>
        internal static string lblFirstNoData_Text {
            get {
                return ResourceManager.GetString("lblFirstNoData_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на No Data.
        /// </summary>
        internal static string lblSecondNoData_Text {
            get {
                return ResourceManager.GetString("lblSecondNoData_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на RF Tags Data.
        /// </summary>
        internal static string RfTagData_Title {
            get {
                return ResourceManager.GetString("RfTagData_Title", resourceCulture);
            }
        }
    }
}
