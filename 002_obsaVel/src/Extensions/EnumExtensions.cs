/*
 * Turns enum values into what the screens need: every member of an enum, a CultureInfo per
 * language, and localized texts fetched from the ConfigurationLocal and SettingsLocal resource
 * managers, each with the culture it holds. Resource keys are built from member names, so renaming
 * a member changes the key it looks up.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using obsaVel.Locales;
using obsaVel.Models;

namespace obsaVel.Extensions
{
    public static class EnumExtensions
    {
        public static IEnumerable<T> GetAllItems<T>() where T : struct
        {
            // Enum.GetValues gives the values sorted by value. T must really be an enum type,
            // since the struct constraint alone also lets int through and GetValues then throws
            // ArgumentException.
            return Enum.GetValues(typeof(T)).Cast<T>();
        }

        public static CultureInfo ToCultureInfo(this SupportedLanguages language)
        {
            switch (language)
            {
                case SupportedLanguages.Catalan:
                    return CultureInfo.GetCultureInfo("ca");
                case SupportedLanguages.English:
                    return CultureInfo.GetCultureInfo("en");
                case SupportedLanguages.French:
                    return CultureInfo.GetCultureInfo("fr");
                case SupportedLanguages.Galician:
                    return CultureInfo.GetCultureInfo("gl");
                // Spanish and any value not listed above, including an undefined numeric one, fall
                // back to the "es" culture.
                default:
                    return CultureInfo.GetCultureInfo("es");
            }
        }

        // The texts below are null when the key is missing from the resources.

        /// <summary>ConfigurationLocal key: the enum name in camel case, e.g. "spanish".</summary>
        public static string ToLocalString(this SupportedLanguages language)
        {
            return ConfigurationLocal.ResourceManager.GetString(CamelCase(language), ConfigurationLocal.Culture);
        }

        /// <summary>ConfigurationLocal key: the enum name in camel case, e.g. "nivelMedio".</summary>
        public static string ToLocalString(this SeaLevelReference reference)
        {
            return ConfigurationLocal.ResourceManager.GetString(CamelCase(reference), ConfigurationLocal.Culture);
        }

        /// <summary>The tab names of SettingsLocal: "initViewSeaLevel", "initViewPlaces"...</summary>
        public static string ToLocalString(this InitialView view)
        {
            // SeaStatus is the one member whose key differs from its name; any other member,
            // including one added later, is looked up as "initView" plus its exact name.
            var key = "initView" + (view == InitialView.SeaStatus ? "SeaLevel" : view.ToString());
            return SettingsLocal.ResourceManager.GetString(key, SettingsLocal.Culture);
        }

        static string CamelCase(Enum value)
        {
            var name = value.ToString();
            // Only the first character is lowered, invariantly, so "CeroRedmar" becomes
            // "ceroRedmar"; an undefined value prints as digits and passes through unchanged.
            return char.ToLowerInvariant(name[0]) + name.Substring(1);
        }
    }
}
