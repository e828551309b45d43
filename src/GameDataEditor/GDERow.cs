/*
 * Converts untyped row dictionaries into typed fields and supplies the base classes the row types
 * extend. GDERow.Get turns one dictionary entry into the requested type and returns the caller's
 * default instead of throwing. GDEShopRowData and GDEGearData form a chain whose LoadFromDict
 * overrides call the base first, so the key and shared fields are set before a derived class reads
 * its own. GDEAttackerData is a separate base with its own fields, and every LoadFromSavedData
 * here sets only the key.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace GameDataEditor
{
    /// <summary>
    /// Reads one field of a data table row, as the generated GDE row classes do: a missing or
    /// unconvertible field keeps the default.
    /// </summary>
    public static class GDERow
    {
        /// <summary>
        /// Get tries the conversion paths in this order: an exact type match, then string, then
        /// bool from text, then Convert.ChangeType.
        /// </summary>
        public static T Get<T>(Dictionary<string, object> dict, string field, T def = default(T))
        {
            object value;
            // A null dict, an absent field and a stored null all return def, which is 0, false or
            // null unless the caller passes a value.
            if (dict == null || !dict.TryGetValue(field, out value) || value == null)
            {
                return def;
            }
            try
            {
                // A boxed int asked for as int comes back unchanged, but a boxed double asked for
                // as float does not match and falls through to ChangeType below.
                if (value is T)
                {
                    return (T)value;
                }
                if (typeof(T) == typeof(string))
                {
                    // Any value becomes text in the invariant culture, so 1.5 is always "1.5" and
                    // never "1,5", whatever the device's locale.
                    return (T)(object)Convert.ToString(value, CultureInfo.InvariantCulture);
                }
                if (typeof(T) == typeof(bool) && value is string)
                {
                    // bool.Parse takes "true" or "False" in any case, with surrounding spaces, but
                    // throws on "1" or "yes", which makes Get return def.
                    return (T)(object)bool.Parse((string)value);
                }
                // Everything else goes through IConvertible in the invariant culture: a double
                // 0.25 becomes 0.25f, the string "7" becomes 7, a long 1 asked for as bool becomes
                // true, and 2.6 asked for as int rounds to 3.
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // Format, cast and overflow errors all land here, so a long 3000000000 asked for
                // as int returns def instead of throwing.
                return def;
            }
        }
    }

    /// <summary>
    /// The fields that the Item, Armor and Weapon schemas share: what the shop shows and asks.
    /// </summary>
    public abstract class GDEShopRowData : IGDEData
    {
        public bool Showcase { get; set; }
        public bool Disabled { get; set; }
        public string PrefabName { get; set; }
        public string EName { get; set; }
        public float Scale { get; set; }
        public int CashPrice { get; set; }
        public int UnlockLevel { get; set; }

        /// <summary>
        /// The parameterless constructor sets the key itself, while the keyed one passes it to the
        /// IGDEData base.
        /// </summary>
        protected GDEShopRowData() { _key = string.Empty; }

        protected GDEShopRowData(string key) : base(key) { }

        /// <summary>
        /// Sets the key and the shop fields; derived overrides call this before reading their own
        /// fields.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            Showcase = GDERow.Get<bool>(dict, "Showcase");
            Disabled = GDERow.Get<bool>(dict, "Disabled");
            PrefabName = GDERow.Get<string>(dict, "PrefabName");
            EName = GDERow.Get<string>(dict, "EName");
            Scale = GDERow.Get<float>(dict, "Scale");
            CashPrice = GDERow.Get<int>(dict, "CashPrice");
            UnlockLevel = GDERow.Get<int>(dict, "UnlockLevel");
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
        }
    }

    /// <summary>
    /// The fields that the Armor and Weapon schemas add to the shop's: saved flags, fragments and
    /// the level caps.
    /// </summary>
    public abstract class GDEGearData : GDEShopRowData
    {
        public bool IsPurchased { get; set; }
        public bool IsEquiped { get; set; }
        public int Fragments { get; set; }
        public int Quality { get; set; }
        public int MaxLevel { get; set; }
        public int MaxAdvancedLevel { get; set; }

        protected GDEGearData() { }

        protected GDEGearData(string key) : base(key) { }

        /// <summary>
        /// Calls the shop base first, then adds the saved flags, fragments, quality and both level
        /// caps. IsEquiped here is a bool, so a JSON 1 reads as true.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            base.LoadFromDict(dataKey, dict);
            IsPurchased = GDERow.Get<bool>(dict, "IsPurchased");
            IsEquiped = GDERow.Get<bool>(dict, "IsEquiped");
            Fragments = GDERow.Get<int>(dict, "Fragments");
            Quality = GDERow.Get<int>(dict, "Quality");
            MaxLevel = GDERow.Get<int>(dict, "MaxLevel");
            MaxAdvancedLevel = GDERow.Get<int>(dict, "MaxAdvancedLevel");
        }
    }

    /// <summary>
    /// The fields that the Enemy and Zombie schemas share.
    /// </summary>
    public abstract class GDEAttackerData : IGDEData
    {
        public int Type { get; set; }
        public string PrefabName { get; set; }
        public float HP { get; set; }
        public float HPGrowth { get; set; }
        public int Valuation { get; set; }
        public float ValuationGrowth { get; set; }
        public float BulletSpread { get; set; }
        public float AttackPreparation { get; set; }
        public string AttackCounts { get; set; }
        public string AttackOrder { get; set; }
        public float AttackFrequency { get; set; }
        public float AttackFrequencyGrowth { get; set; }
        public float Aggressivity { get; set; }
        public string WeaponID { get; set; }
        /// <summary>
        /// WeaponID, WeaponLevel and WeaponScale are raw strings; nothing here splits or parses
        /// them.
        /// </summary>
        public string WeaponLevel { get; set; }
        public string WeaponScale { get; set; }
        public float DamageGrowth { get; set; }
        public float PatrolSpeed { get; set; }
        public float MoveSpeed { get; set; }
        public float RushSpeed { get; set; }

        protected GDEAttackerData() { _key = string.Empty; }

        protected GDEAttackerData(string key) : base(key) { }

        /// <summary>
        /// Chains to no other loader: it sets the key and reads all twenty fields itself.
        /// </summary>
        public override void LoadFromDict(string dataKey, Dictionary<string, object> dict)
        {
            _key = dataKey;
            Type = GDERow.Get<int>(dict, "Type");
            PrefabName = GDERow.Get<string>(dict, "PrefabName");
            HP = GDERow.Get<float>(dict, "HP");
            HPGrowth = GDERow.Get<float>(dict, "HPGrowth");
            Valuation = GDERow.Get<int>(dict, "Valuation");
            ValuationGrowth = GDERow.Get<float>(dict, "ValuationGrowth");
            BulletSpread = GDERow.Get<float>(dict, "BulletSpread");
            AttackPreparation = GDERow.Get<float>(dict, "AttackPreparation");
            AttackCounts = GDERow.Get<string>(dict, "AttackCounts");
            AttackOrder = GDERow.Get<string>(dict, "AttackOrder");
            AttackFrequency = GDERow.Get<float>(dict, "AttackFrequency");
            AttackFrequencyGrowth = GDERow.Get<float>(dict, "AttackFrequencyGrowth");
            Aggressivity = GDERow.Get<float>(dict, "Aggressivity");
            WeaponID = GDERow.Get<string>(dict, "WeaponID");
            WeaponLevel = GDERow.Get<string>(dict, "WeaponLevel");
            WeaponScale = GDERow.Get<string>(dict, "WeaponScale");
            DamageGrowth = GDERow.Get<float>(dict, "DamageGrowth");
            PatrolSpeed = GDERow.Get<float>(dict, "PatrolSpeed");
            MoveSpeed = GDERow.Get<float>(dict, "MoveSpeed");
            RushSpeed = GDERow.Get<float>(dict, "RushSpeed");
        }

        public override void LoadFromSavedData(string dataKey)
        {
            _key = dataKey;
        }
    }
}
