namespace Resto.Front.Api.ArcusPlugin {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ResourceText {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ResourceText() {
        }

        /// <summary>
        ///   Возврат кэшированного экземпляра ResourceManager, использованного этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Resto.Front.Api.ArcusPlugin.ResourceText", typeof(ResourceText).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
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
        ///   Ищет локализованную строку, похожую на &quot;Введите код операции (админ.меню)&quot;.
        /// </summary>
        internal static string MenuAdminButtonText {
            get {
                return ResourceManager.GetString("MenuAdminButtonText", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Введите код операции (Главное меню)&quot;.
        /// </summary>
        internal static string MenuButtonText {
            get {
                return ResourceManager.GetString("MenuButtonText", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Введите код операции (Тест)&quot;.
        /// </summary>
        internal static string MenuStCaher {
            get {
                return ResourceManager.GetString("MenuStCaher", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Операция завершилась с ошибкой&quot;.
        /// </summary>
        internal static string OperationFailed {
            get {
                return ResourceManager.GetString("OperationFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Платежный терминал ARCUS (2.0.7)&quot;.
        /// </summary>
        internal static string PluginName {
            get {
                return ResourceManager.GetString("PluginName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Печать последнего слипа терминала&quot;.
        /// </summary>
        internal static string PrintLastSlip {
            get {
                return ResourceManager.GetString("PrintLastSlip", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Не удалось распечатать чек продажи&quot;.
        /// </summary>
        internal static string PrintPayFailed {
            get {
                return ResourceManager.GetString("PrintPayFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Не удалось распечатать сверочный отчет&quot;.
        /// </summary>
        internal static string PrintReconciliationFailed {
            get {
                return ResourceManager.GetString("PrintReconciliationFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Не удалось распечатать чек возврата&quot;.
        /// </summary>
        internal static string PrintReturnFailed {
            get {
                return ResourceManager.GetString("PrintReturnFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на &quot;Сверочный отчет&quot;.
        /// </summary>
        internal static string VerifyButtonText {
            get {
                return ResourceManager.GetString("VerifyButtonText", resourceCulture);
            }
        }
    }
}
