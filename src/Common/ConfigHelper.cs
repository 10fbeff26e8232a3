using System.ComponentModel.Composition;
using System.Reflection;
using System.Text;
using Inner_Common;
using Newtonsoft.Json;
using ObriRa.Core;

namespace ObriRa.Common
{
    /// <summary>
    /// The print-parameter store of a page: each [ConfigsKey] property is kept in the board's
    /// profile as JSON and mirrored in the private field named by its key.
    /// </summary>
    public class ConfigHelper : NotifyHelper
    {
        [Import(typeof(IServiceController))]
        public IServiceController serviceController { get; set; }
        [Import(typeof(ILanguage))]
        public ILanguage LanguageService { get; set; }

        /// <summary>
        /// Reads every [ConfigsKey] property from the profile. A key the board does not give
        /// leaves its field as it was and makes the result false.
        /// </summary>
        public virtual bool LoadConfigs()
        {
            bool ret = true;
            foreach (PropertyInfo property in GetType().GetProperties())
            {
                ConfigsKeyAttribute configsKey = property.GetCustomAttribute<ConfigsKeyAttribute>();
                if (configsKey == null)
                {
                    continue;
                }
                StringBuilder sb = new StringBuilder(1024);
                if (!serviceController.SDKService.GetProfile_SDK(configsKey.Key, sb))
                {
                    ret = false;
                    continue;
                }
                FieldInfo field = BackingField(property, configsKey);
                field.SetValue(this, JsonConvert.DeserializeObject(sb.ToString(), field.FieldType));
                CallBack(property.Name);
            }
            return ret;
        }

        /// <summary>
        /// Writes the value to the property's profile key; only when the board accepts it does the
        /// field take the value and the property raise its change.
        /// </summary>
        protected void BaseTypeTrySetProfile<T>(T value, string propertyName)
        {
            PropertyInfo property = GetType().GetProperty(propertyName);
            ConfigsKeyAttribute configsKey = property.GetCustomAttribute<ConfigsKeyAttribute>();
            if (serviceController.SDKService.SetProfile_SDK(configsKey.Key, JsonConvert.SerializeObject(value)))
            {
                BackingField(property, configsKey).SetValue(this, value);
                CallBack(propertyName);
            }
            else
            {
                LogHelper.Instance.WriteInfoLog($"Error:参数{configsKey.Key}设置失败!");
            }
        }

        private static FieldInfo BackingField(PropertyInfo property, ConfigsKeyAttribute configsKey)
        {
            return property.DeclaringType.GetField(configsKey.Key, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        }
    }
}
