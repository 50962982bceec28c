/*
 * Reads settings from a byte source into the properties of AppSettings, working through three
 * named sections in turn. For each section it gets a reader from the same settingsDocument with
 * GetReader, casts it to ConfigReader and indexes it with a section name from Strings.Get.
 * settingsSection is then reassigned, so every read after a switch refers to the new section. Most
 * values follow one pattern: test GetValue for null, parse with bool.Parse, Convert.ToInt32 or
 * Enum.Parse, and fall back to a default in a catch. A read made outside a try lets its exception
 * leave LoadSettings; the properties assigned before it are already changed and the later ones are
 * left untouched.
 */
using System;
using Strings = Resources2.Strings;

namespace App.HardwareInfo
{
    internal sealed partial class ColorTools
    {
        internal sealed partial class AppSettings
        {
            /// <summary>
            /// All keys and section names come from Strings.Get with numeric ids. Most keys are
            /// looked up twice, once for the null test and once for the value, so GetValue must
            /// return the same result for the same key. NoInlining keeps the JIT from merging this
            /// method into its callers.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public void LoadSettings(ColorTools.ByteSource settingsDocument)
            {
                // settingsSection is reused for all three sections, and every GetValue call reads
                // whichever section was assigned to it last.
                ColorTools.ConfigNode settingsSection;
                string optionList;
                string[] optionParts;
                int i;
                // These hold the four-, two- and two-character pieces of the two date values read
                // near the end of the second section.
                string savedYear, savedMonth, savedDay, startYear, startMonth, startDay;

                // This is the first section. The indexer result is used directly, and the
                // following lines call GetValue on it with no null check.
                settingsSection = ((ColorTools.ConfigReader)GetReader(settingsDocument))[Strings.Get(5814)];
                // This setting is required. bool.Parse accepts "true" or "false" in any letter
                // case, with surrounding whitespace. It throws ArgumentNullException when the key
                // is missing and FormatException for any other text. Nothing here catches either,
                // so a bad value stops the load before anything else is set.
                ShowToolbar = bool.Parse(settingsSection.GetValue(Strings.Get(5850)));

                // This is the guarded boolean pattern. A missing key gives the default in the else
                // branch, and a value bool.Parse rejects gives the same default in the catch. For
                // example, "TRUE" yields true, while "1" or "yes" throw FormatException and yield
                // false.
                try {
                    if (settingsSection.GetValue(Strings.Get(6018)) != null) {
                        ShowLineNumbers = bool.Parse(settingsSection.GetValue(Strings.Get(6018)));
                    } else {
                        ShowLineNumbers = false;
                    }
                } catch {
                    ShowLineNumbers = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(6050)) != null) {
                        WrapText = bool.Parse(settingsSection.GetValue(Strings.Get(6050)));
                    } else {
                        WrapText = false;
                    }
                } catch {
                    WrapText = false;
                }
                // Unlike the settings around it, ShowStatusBar defaults to true for both a missing
                // and an unparsable value.
                try {
                    if (settingsSection.GetValue(Strings.Get(5912)) != null) {
                        ShowStatusBar = bool.Parse(settingsSection.GetValue(Strings.Get(5912)));
                    } else {
                        ShowStatusBar = true;
                    }
                } catch {
                    ShowStatusBar = true;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(5968)) != null) {
                        EnableAutoSave = bool.Parse(settingsSection.GetValue(Strings.Get(5968)));
                    } else {
                        EnableAutoSave = false;
                    }
                } catch {
                    EnableAutoSave = false;
                }
                // FirstName is not read from the document; each load resets it to the empty
                // string.
                FirstName = "";

                // Text settings are copied unchanged, including an empty string. Only a missing
                // key, or a lookup that throws, yields "".
                try {
                    if (settingsSection.GetValue(Strings.Get(6126)) != null) {
                        Footer2 = settingsSection.GetValue(Strings.Get(6126));
                    } else {
                        Footer2 = "";
                    }
                } catch {
                    Footer2 = "";
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(6146)) != null) {
                        Body = settingsSection.GetValue(Strings.Get(6146));
                    } else {
                        Body = "";
                    }
                } catch {
                    Body = "";
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(6166)) != null) {
                        Caption = settingsSection.GetValue(Strings.Get(6166));
                    } else {
                        Caption = "";
                    }
                } catch {
                    Caption = "";
                }
                // These two reads have no try. A missing key gives false, but text that bool.Parse
                // rejects throws out of LoadSettings and leaves the remaining settings unread.
                if (settingsSection.GetValue(Strings.Get(6342)) != null) {
                    EnableAutoIndent = bool.Parse(settingsSection.GetValue(Strings.Get(6342)));
                } else {
                    EnableAutoIndent = false;
                }
                if (settingsSection.GetValue(Strings.Get(6384)) != null) {
                    EnableDoubleClick = bool.Parse(settingsSection.GetValue(Strings.Get(6384)));
                } else {
                    EnableDoubleClick = false;
                }

                // The catch here is empty. A missing key sets true, but an unparsable value leaves
                // AllowDrag with whatever it held before the call. ShowHeader, ConfirmDelete,
                // ShowGrid and ShowTitleBar follow the same shape.
                try {
                    if (settingsSection.GetValue(Strings.Get(6424)) != null) {
                        AllowDrag = bool.Parse(settingsSection.GetValue(Strings.Get(6424)));
                    } else {
                        AllowDrag = true;
                    }
                } catch {
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(6468)) != null) {
                        ShowHeader = bool.Parse(settingsSection.GetValue(Strings.Get(6468)));
                    } else {
                        ShowHeader = false;
                    }
                } catch {
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(6506)) != null) {
                        UseDarkMode = bool.Parse(settingsSection.GetValue(Strings.Get(6506)));
                    } else {
                        UseDarkMode = false;
                    }
                } catch {
                    UseDarkMode = false;
                }
                // ConfirmDelete defaults to true when the key is missing. Unparsable text keeps
                // its previous value, because the catch assigns nothing.
                try {
                    if (settingsSection.GetValue(Strings.Get(6580)) != null) {
                        ConfirmDelete = bool.Parse(settingsSection.GetValue(Strings.Get(6580)));
                    } else {
                        ConfirmDelete = true;
                    }
                } catch {
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(6630)) != null) {
                        ShowTooltips = bool.Parse(settingsSection.GetValue(Strings.Get(6630)));
                    } else {
                        ShowTooltips = false;
                    }
                } catch {
                    ShowTooltips = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(6668)) != null) {
                        AllowResize = bool.Parse(settingsSection.GetValue(Strings.Get(6668)));
                    } else {
                        AllowResize = true;
                    }
                } catch {
                    AllowResize = true;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(6714)) != null) {
                        EnableSpellCheck = bool.Parse(settingsSection.GetValue(Strings.Get(6714)));
                    } else {
                        EnableSpellCheck = false;
                    }
                } catch {
                    EnableSpellCheck = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(6750)) != null) {
                        ShowSidebar = bool.Parse(settingsSection.GetValue(Strings.Get(6750)));
                    } else {
                        ShowSidebar = false;
                    }
                } catch {
                    ShowSidebar = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(6788)) != null) {
                        EnableSound = bool.Parse(settingsSection.GetValue(Strings.Get(6788)));
                    } else {
                        EnableSound = false;
                    }
                } catch {
                    EnableSound = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(6834)) != null) {
                        ShowIcons = bool.Parse(settingsSection.GetValue(Strings.Get(6834)));
                    } else {
                        ShowIcons = false;
                    }
                } catch {
                    ShowIcons = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(6872)) != null) {
                        EnableNotifications = bool.Parse(settingsSection.GetValue(Strings.Get(6872)));
                    } else {
                        EnableNotifications = false;
                    }
                } catch {
                    EnableNotifications = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(6908)) != null) {
                        ShowBorders = bool.Parse(settingsSection.GetValue(Strings.Get(6908)));
                    } else {
                        ShowBorders = false;
                    }
                } catch {
                    ShowBorders = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(6950)) != null) {
                        AllowUndo = bool.Parse(settingsSection.GetValue(Strings.Get(6950)));
                    } else {
                        AllowUndo = false;
                    }
                } catch {
                    AllowUndo = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(6988)) != null) {
                        EnableLogging = bool.Parse(settingsSection.GetValue(Strings.Get(6988)));
                    } else {
                        EnableLogging = false;
                    }
                } catch {
                    EnableLogging = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(7032)) != null) {
                        ShowWelcomePage = bool.Parse(settingsSection.GetValue(Strings.Get(7032)));
                    } else {
                        ShowWelcomePage = false;
                    }
                } catch {
                    ShowWelcomePage = false;
                }
                // From here several guarded booleans default to true rather than false, among them
                // ShowHistory, EnableUpdates, EnableAnimations and EnableCompactMode. Each default
                // is written twice, in the else branch and in the catch, so changing one means
                // changing both.
                try {
                    if (settingsSection.GetValue(Strings.Get(7064)) != null) {
                        ShowHistory = bool.Parse(settingsSection.GetValue(Strings.Get(7064)));
                    } else {
                        ShowHistory = true;
                    }
                } catch {
                    ShowHistory = true;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(7096)) != null) {
                        EnableUpdates = bool.Parse(settingsSection.GetValue(Strings.Get(7096)));
                    } else {
                        EnableUpdates = true;
                    }
                } catch {
                    EnableUpdates = true;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(7172)) != null) {
                        ShowCheckboxes = bool.Parse(settingsSection.GetValue(Strings.Get(7172)));
                    } else {
                        ShowCheckboxes = false;
                    }
                } catch {
                    ShowCheckboxes = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(7236)) != null) {
                        ShowPreview = bool.Parse(settingsSection.GetValue(Strings.Get(7236)));
                    } else {
                        ShowPreview = false;
                    }
                } catch {
                    ShowPreview = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(7286)) != null) {
                        AllowExport = bool.Parse(settingsSection.GetValue(Strings.Get(7286)));
                    } else {
                        AllowExport = false;
                    }
                } catch {
                    AllowExport = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(7350)) != null) {
                        ShowRuler = bool.Parse(settingsSection.GetValue(Strings.Get(7350)));
                    } else {
                        ShowRuler = false;
                    }
                } catch {
                    ShowRuler = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(7414)) != null) {
                        EnableShortcuts = bool.Parse(settingsSection.GetValue(Strings.Get(7414)));
                    } else {
                        EnableShortcuts = false;
                    }
                } catch {
                    EnableShortcuts = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(7484)) != null) {
                        ShowScrollbars = bool.Parse(settingsSection.GetValue(Strings.Get(7484)));
                    } else {
                        ShowScrollbars = false;
                    }
                } catch {
                    ShowScrollbars = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(7542)) != null) {
                        EnableAnimations = bool.Parse(settingsSection.GetValue(Strings.Get(7542)));
                    } else {
                        EnableAnimations = true;
                    }
                } catch {
                    EnableAnimations = true;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(7588)) != null) {
                        ShowStatistics = bool.Parse(settingsSection.GetValue(Strings.Get(7588)));
                    } else {
                        ShowStatistics = false;
                    }
                } catch {
                    ShowStatistics = false;
                }
                // Convert.ToInt32 parses the text with the current culture, so "12" gives 12.
                // "abc" throws FormatException and a number beyond int range throws
                // OverflowException; both land in the catch and give 9, as does a missing key.
                // Negative numbers and zero are accepted as they are.
                try {
                    if (settingsSection.GetValue(Strings.Get(7656)) != null) {
                        MaxRecentItems = Convert.ToInt32(settingsSection.GetValue(Strings.Get(7656)));
                    } else {
                        MaxRecentItems = 9;
                    }
                } catch {
                    MaxRecentItems = 9;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(7736)) != null) {
                        ShowFooter = bool.Parse(settingsSection.GetValue(Strings.Get(7736)));
                    } else {
                        ShowFooter = false;
                    }
                } catch {
                    ShowFooter = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(7832)) != null) {
                        ShowDividers = bool.Parse(settingsSection.GetValue(Strings.Get(7832)));
                    } else {
                        ShowDividers = false;
                    }
                } catch {
                    ShowDividers = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(7918)) != null) {
                        EnableCompactMode = bool.Parse(settingsSection.GetValue(Strings.Get(7918)));
                    } else {
                        EnableCompactMode = true;
                    }
                } catch {
                    EnableCompactMode = true;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(7970)) != null) {
                        ShowGrid = bool.Parse(settingsSection.GetValue(Strings.Get(7970)));
                    } else {
                        ShowGrid = true;
                    }
                } catch {
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(8022)) != null) {
                        ShowTitleBar = bool.Parse(settingsSection.GetValue(Strings.Get(8022)));
                    } else {
                        ShowTitleBar = true;
                    }
                } catch {
                }
                // This read is unguarded, like EnableAutoIndent. A missing key gives true, and
                // malformed text throws out of the method.
                if (settingsSection.GetValue(Strings.Get(8228)) != null) {
                    ShowBreadcrumbs = bool.Parse(settingsSection.GetValue(Strings.Get(8228)));
                } else {
                    ShowBreadcrumbs = true;
                }
                // These three are assigned straight from GetValue with no fallback, so a missing
                // key leaves them null rather than "".
                Footer = settingsSection.GetValue(Strings.Get(8320));
                Separator = settingsSection.GetValue(Strings.Get(8390));
                Notes = settingsSection.GetValue(Strings.Get(8470));

                try {
                    if (settingsSection.GetValue(Strings.Get(8510)) != null) {
                        Comment = settingsSection.GetValue(Strings.Get(8510));
                    } else {
                        Comment = "";
                    }
                } catch {
                    Comment = "";
                }
                // This reads into Tag first and then swaps null for "". The result matches the
                // test-then-read pattern above, with one lookup instead of two.
                try {
                    Tag = settingsSection.GetValue(Strings.Get(8444));
                    if (Tag == null) {
                        Tag = "";
                    }
                } catch {
                    Tag = "";
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(8906)) != null) {
                        Suffix = settingsSection.GetValue(Strings.Get(8906));
                    } else {
                        Suffix = "";
                    }
                } catch {
                    Suffix = "";
                }
                // When the key is missing, the default comes from the resource table rather than
                // being an empty string; the same holds for Hint below.
                try {
                    if (settingsSection.GetValue(Strings.Get(8934)) != null) {
                        Placeholder = settingsSection.GetValue(Strings.Get(8934));
                    } else {
                        Placeholder = Strings.Get(3552);
                    }
                } catch {
                    Placeholder = Strings.Get(3552);
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(8968)) != null) {
                        Hint = settingsSection.GetValue(Strings.Get(8968));
                    } else {
                        Hint = Strings.Get(3656);
                    }
                } catch {
                    Hint = Strings.Get(3656);
                }
                // There is no fallback here, so Heading may become null, unlike Title and
                // Description after it.
                Heading = settingsSection.GetValue(Strings.Get(8550));
                try {
                    Title = settingsSection.GetValue(Strings.Get(8618));
                    if (Title == null) {
                        Title = "";
                    }
                } catch {
                    Title = "";
                }
                try {
                    Description = settingsSection.GetValue(Strings.Get(8668));
                    if (Description == null) {
                        Description = "";
                    }
                } catch {
                    Description = "";
                }
                // This is an unguarded required boolean. A missing or malformed value throws
                // ArgumentNullException or FormatException out of the method.
                EnableHover = bool.Parse(settingsSection.GetValue(Strings.Get(8742)));
                // Only a present, non-empty value is parsed. null or "" leaves EnableFocusRing as
                // it was before the call, while non-empty text that is not a boolean still throws.
                if (settingsSection.GetValue(Strings.Get(8802)) != null && settingsSection.GetValue(Strings.Get(8802)).Length > 0) {
                    EnableFocusRing = bool.Parse(settingsSection.GetValue(Strings.Get(8802)));
                }

                // The stored value is passed to LoadKeyFromXml together with the current
                // Connection. Nothing here checks it for null first.
                LoadKeyFromXml(Connection, settingsSection.GetValue(Strings.Get(8842)));
                // ConnectionName is assigned directly, so a missing key leaves it null.
                ConnectionName = settingsSection.GetValue(Strings.Get(8864));
                // The value must be present, because calling Split on a null string throws
                // NullReferenceException, which nothing here catches.
                optionList = settingsSection.GetValue(Strings.Get(9056));
                // Split yields alternating key and value parts. "a|1|b|2" gives four parts and two
                // pairs, ("a","1") and ("b","2"). "a|1|b" gives three parts and 3 / 2 = 1 pass, so
                // the trailing "b" is dropped. An empty string gives one empty part and no pairs.
                optionParts = optionList.Split('|');
                // Integer division makes the loop run once per complete pair. Index i * 2 holds
                // the key and i * 2 + 1 its value.
                for (i = 0; i < optionParts.Length / 2; i++) {
                    // Each key and value goes through two Replace calls in order, each swapping
                    // one resource string for another, and the second runs on the output of the
                    // first. Nothing here clears OptionMap first, so the pairs are added to
                    // whatever it already holds.
                    OptionMap.Add(optionParts[i * 2].Replace(Strings.Get(9012), Strings.Get(9006)).Replace(Strings.Get(9028), Strings.Get(2460)), optionParts[i * 2 + 1].Replace(Strings.Get(9012), Strings.Get(9006)).Replace(Strings.Get(9028), Strings.Get(2460)));
                }
                // This is an unguarded required boolean and the last read of the first section.
                EnableCrashReports = bool.Parse(settingsSection.GetValue(Strings.Get(9114)));

                // This switches to the second section. A fresh reader comes from the same
                // settingsDocument and is indexed with another section name, and settingsSection
                // points there for every read until the third switch.
                settingsSection = ((ColorTools.ConfigReader)GetReader(settingsDocument))[Strings.Get(9178)];
                try {
                    if (settingsSection.GetValue(Strings.Get(10696)) != null) {
                        EnableSyncScroll = bool.Parse(settingsSection.GetValue(Strings.Get(10696)));
                    } else {
                        EnableSyncScroll = true;
                    }
                } catch {
                    EnableSyncScroll = true;
                }
                // There is no else branch, so a missing key leaves LastFolder unchanged. It is set
                // to "" only when the lookup itself throws.
                try {
                    if (settingsSection.GetValue(Strings.Get(10770)) != null) {
                        LastFolder = settingsSection.GetValue(Strings.Get(10770));
                    }
                } catch {
                    LastFolder = "";
                }
                // EnableReadOnly and EnableCache are required, and missing or malformed text
                // throws out of the method.
                EnableReadOnly = bool.Parse(settingsSection.GetValue(Strings.Get(9208)));
                EnableCache = bool.Parse(settingsSection.GetValue(Strings.Get(9412)));
                // EnableCache seeds three dependent settings, so it must be parsed before these
                // lines. Each is then read from its own key below and falls back to EnableCache
                // when that key is missing or unparsable. With EnableCache true, a missing
                // ShowServerInfo key gives true, "false" gives false and "maybe" gives true.
                ShowServerInfo = EnableCache;
                EnableServerSync = EnableCache;
                ShowProfileMenu = EnableCache;

                try {
                    if (settingsSection.GetValue(Strings.Get(9542)) != null) {
                        ShowServerInfo = bool.Parse(settingsSection.GetValue(Strings.Get(9542)));
                    } else {
                        ShowServerInfo = EnableCache;
                    }
                } catch {
                    ShowServerInfo = EnableCache;
                }
                // ShowAdvanced sits among the cache-dependent reads but does not depend on
                // EnableCache; it defaults to true.
                try {
                    if (settingsSection.GetValue(Strings.Get(9258)) != null) {
                        ShowAdvanced = bool.Parse(settingsSection.GetValue(Strings.Get(9258)));
                    } else {
                        ShowAdvanced = true;
                    }
                } catch {
                    ShowAdvanced = true;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(9606)) != null) {
                        EnableServerSync = bool.Parse(settingsSection.GetValue(Strings.Get(9606)));
                    } else {
                        EnableServerSync = EnableCache;
                    }
                } catch {
                    EnableServerSync = EnableCache;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(9474)) != null) {
                        ShowProfileMenu = bool.Parse(settingsSection.GetValue(Strings.Get(9474)));
                    } else {
                        ShowProfileMenu = EnableCache;
                    }
                } catch {
                    ShowProfileMenu = EnableCache;
                }
                // IsDirty is true unless the document holds a parsable value for it.
                try {
                    if (settingsSection.GetValue(Strings.Get(9672)) != null) {
                        IsDirty = bool.Parse(settingsSection.GetValue(Strings.Get(9672)));
                    } else {
                        IsDirty = true;
                    }
                } catch {
                    IsDirty = true;
                }
                // This read is unguarded, like the other bare if/else reads. It defaults to true
                // when the key is missing and throws on malformed text.
                if (settingsSection.GetValue(Strings.Get(9308)) != null) {
                    EnableWordWrap = bool.Parse(settingsSection.GetValue(Strings.Get(9308)));
                } else {
                    EnableWordWrap = true;
                }

                try {
                    if (settingsSection.GetValue(Strings.Get(9360)) != null) {
                        ShowTimestamps = bool.Parse(settingsSection.GetValue(Strings.Get(9360)));
                    } else {
                        ShowTimestamps = true;
                    }
                } catch {
                    ShowTimestamps = true;
                }
                // ShowSeconds is read from two keys in turn: the second, when present, overrides the
                // first. An invalid value in either key throws.
                if (settingsSection.GetValue(Strings.Get(10016)) != null) {
                    ShowSeconds = bool.Parse(settingsSection.GetValue(Strings.Get(10016)));
                } else {
                    ShowSeconds = false;
                }
                if (settingsSection.GetValue(Strings.Get(9758)) != null) {
                    ShowSeconds = bool.Parse(settingsSection.GetValue(Strings.Get(9758)));
                }

                // EnableCompression is not read from the document; every load sets it to false.
                EnableCompression = false;
                // These three reads have no try. Each defaults to false when its key is missing
                // and throws on text that bool.Parse rejects.
                if (settingsSection.GetValue(Strings.Get(11070)) != null) {
                    ShowLogo = bool.Parse(settingsSection.GetValue(Strings.Get(11070)));
                } else {
                    ShowLogo = false;
                }
                if (settingsSection.GetValue(Strings.Get(11274)) != null) {
                    EnableRetry = bool.Parse(settingsSection.GetValue(Strings.Get(11274)));
                } else {
                    EnableRetry = false;
                }
                if (settingsSection.GetValue(Strings.Get(11120)) != null) {
                    EnableRemoteSave = bool.Parse(settingsSection.GetValue(Strings.Get(11120)));
                } else {
                    EnableRemoteSave = false;
                }
                // Enum.Parse matches member names case-sensitively and also accepts numeric text,
                // including numbers that match no defined member. A missing key or a name it
                // cannot parse leaves DefaultFormat as it was, because there is no else branch and
                // the catch is empty.
                try {
                    if (settingsSection.GetValue(Strings.Get(11174)) != null) {
                        DefaultFormat = (LicenseTypes.ExportFormat)Enum.Parse(typeof(LicenseTypes.ExportFormat), settingsSection.GetValue(Strings.Get(11174)));
                    }
                } catch {
                }
                // This is a required boolean with no guard, so missing or malformed text throws
                // out of the method.
                EnableAutoUpdate = bool.Parse(settingsSection.GetValue(Strings.Get(10118)));

                try {
                    if (settingsSection.GetValue(Strings.Get(9860)) != null) {
                        EnableEncryption = bool.Parse(settingsSection.GetValue(Strings.Get(9860)));
                    } else {
                        EnableEncryption = false;
                    }
                } catch {
                    EnableEncryption = false;
                }
                // ShowConfirmations, EnableBackups and ShowGridLines default to true, and so does
                // UseAccentColor further down. The others in this run default to false.
                try {
                    if (settingsSection.GetValue(Strings.Get(9898)) != null) {
                        ShowConfirmations = bool.Parse(settingsSection.GetValue(Strings.Get(9898)));
                    } else {
                        ShowConfirmations = true;
                    }
                } catch {
                    ShowConfirmations = true;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(9936)) != null) {
                        EnableBackups = bool.Parse(settingsSection.GetValue(Strings.Get(9936)));
                    } else {
                        EnableBackups = true;
                    }
                } catch {
                    EnableBackups = true;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(9978)) != null) {
                        ShowGridLines = bool.Parse(settingsSection.GetValue(Strings.Get(9978)));
                    } else {
                        ShowGridLines = true;
                    }
                } catch {
                    ShowGridLines = true;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(10166)) != null) {
                        EnableHistory = bool.Parse(settingsSection.GetValue(Strings.Get(10166)));
                    } else {
                        EnableHistory = false;
                    }
                } catch {
                    EnableHistory = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(10222)) != null) {
                        ShowMinimap = bool.Parse(settingsSection.GetValue(Strings.Get(10222)));
                    } else {
                        ShowMinimap = false;
                    }
                } catch {
                    ShowMinimap = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(10856)) != null) {
                        ShowColorPicker = bool.Parse(settingsSection.GetValue(Strings.Get(10856)));
                    } else {
                        ShowColorPicker = false;
                    }
                } catch {
                    ShowColorPicker = false;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(10918)) != null) {
                        UseAccentColor = bool.Parse(settingsSection.GetValue(Strings.Get(10918)));
                    } else {
                        UseAccentColor = true;
                    }
                } catch {
                    UseAccentColor = true;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(10990)) != null) {
                        EnableIcon = bool.Parse(settingsSection.GetValue(Strings.Get(10990)));
                    } else {
                        EnableIcon = false;
                    }
                } catch {
                    EnableIcon = false;
                }
                // This compares the text exactly. Only a value identical to the resource string
                // picks Trial_Days; anything else, including a missing key, picks Runtime_Minutes.
                if (settingsSection.GetValue(Strings.Get(10296)) == Strings.Get(12276)) {
                    PreferredFormat = LicenseTypes.ExportFormat.Trial_Days;
                } else {
                    PreferredFormat = LicenseTypes.ExportFormat.Runtime_Minutes;
                }
                // Convert.ToInt32 returns 0 for a null string, so a missing key sets
                // TimeoutSeconds to 0. Malformed or out-of-range text throws out of the method.
                TimeoutSeconds = Convert.ToInt32(settingsSection.GetValue(Strings.Get(10340)));

                // Revision, RetryCount, FontSize, PageSize and IndentSize keep their previous
                // values when the key is missing and when the text is not a valid int, since there
                // is no else branch and the catch is empty.
                try {
                    if (settingsSection.GetValue(Strings.Get(11224)) != null) {
                        Revision = Convert.ToInt32(settingsSection.GetValue(Strings.Get(11224)));
                    }
                } catch {
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(10384)) != null) {
                        RetryCount = Convert.ToInt32(settingsSection.GetValue(Strings.Get(10384)));
                    }
                } catch {
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(10426)) != null) {
                        FontSize = Convert.ToInt32(settingsSection.GetValue(Strings.Get(10426)));
                    }
                } catch {
                }
                // SelectedIndex instead falls back to -1 for both a missing and an unparsable
                // value.
                try {
                    if (settingsSection.GetValue(Strings.Get(10478)) != null) {
                        SelectedIndex = Convert.ToInt32(settingsSection.GetValue(Strings.Get(10478)));
                    } else {
                        SelectedIndex = -1;
                    }
                } catch {
                    SelectedIndex = -1;
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(10546)) != null) {
                        PageSize = Convert.ToInt32(settingsSection.GetValue(Strings.Get(10546)));
                    }
                } catch {
                }
                try {
                    if (settingsSection.GetValue(Strings.Get(10594)) != null) {
                        IndentSize = Convert.ToInt32(settingsSection.GetValue(Strings.Get(10594)));
                    }
                } catch {
                }
                // The value is read as fixed-position digits: characters 0-3 give the year, 4-5
                // the month and 6-7 the day. Anything after the eighth character is ignored, and
                // the time of day is midnight. A string shorter than eight characters makes
                // Substring throw, non-digits make Convert.ToInt32 throw, and a month of 13 or a
                // day past the month's end makes the DateTime constructor throw. Each of these is
                // caught and leaves LastSavedAt unchanged.
                try {
                    if (settingsSection.GetValue(Strings.Get(10652)) != null) {
                        savedYear = settingsSection.GetValue(Strings.Get(10652)).Substring(0, 4);
                        savedMonth = settingsSection.GetValue(Strings.Get(10652)).Substring(4, 2);
                        savedDay = settingsSection.GetValue(Strings.Get(10652)).Substring(6, 2);
                        LastSavedAt = new DateTime(Convert.ToInt32(savedYear), Convert.ToInt32(savedMonth), Convert.ToInt32(savedDay));
                    }
                } catch {
                }
                // StartedAt uses the same fixed-position layout and failure handling as
                // LastSavedAt.
                try {
                    if (settingsSection.GetValue(Strings.Get(11338)) != null) {
                        startYear = settingsSection.GetValue(Strings.Get(11338)).Substring(0, 4);
                        startMonth = settingsSection.GetValue(Strings.Get(11338)).Substring(4, 2);
                        startDay = settingsSection.GetValue(Strings.Get(11338)).Substring(6, 2);
                        StartedAt = new DateTime(Convert.ToInt32(startYear), Convert.ToInt32(startMonth), Convert.ToInt32(startDay));
                    }
                } catch {
                }

                // This switches to the third section, read through a new reader from the same
                // document.
                settingsSection = ((ColorTools.ConfigReader)GetReader(settingsDocument))[Strings.Get(11388)];
                // ServerName is assigned directly, so a missing key leaves it null.
                ServerName = settingsSection.GetValue(Strings.Get(11406));
                try {
                    // A missing key falls back to a resource string rather than "".
                    Subject = settingsSection.GetValue(Strings.Get(11974));
                    if (Subject == null) {
                        Subject = Strings.Get(5762);
                    }
                } catch {
                    Subject = Strings.Get(5762);
                }
                try {
                    ServerPath = settingsSection.GetValue(Strings.Get(11440));
                    if (ServerPath == null) {
                        ServerPath = "";
                    }
                } catch {
                    ServerPath = "";
                }
                // ServerHost and ServerPort are copied without fallback and may be null.
                ServerHost = settingsSection.GetValue(Strings.Get(11482));
                ServerPort = settingsSection.GetValue(Strings.Get(11532));
                // A missing key makes .Length throw NullReferenceException, which the empty catch
                // swallows, and an empty value fails the length test. Both leave ServerUser
                // unchanged.
                try {
                    if (settingsSection.GetValue(Strings.Get(11572)).Length > 0) {
                        ServerUser = settingsSection.GetValue(Strings.Get(11572));
                    }
                } catch {
                }
                // DefaultExportFileName is read first because the catch below uses it as the
                // fallback for ExportFileName.
                DefaultExportFileName = settingsSection.GetValue(Strings.Get(11694));
                // There are three outcomes. Non-empty text is used, and an empty value leaves
                // ExportFileName unchanged. A missing key throws on .Length and falls back to
                // DefaultExportFileName, which may itself be null.
                try {
                    if (settingsSection.GetValue(Strings.Get(11746)).Length > 0) {
                        ExportFileName = settingsSection.GetValue(Strings.Get(11746));
                    }
                } catch {
                    ExportFileName = DefaultExportFileName;
                }
                // This has the same shape as ServerUser: only non-empty text replaces
                // ImportFileName, and the empty catch swallows a missing key.
                try {
                    if (settingsSection.GetValue(Strings.Get(11794)).Length > 0) {
                        ImportFileName = settingsSection.GetValue(Strings.Get(11794));
                    }
                } catch {
                }
                // Both colours are parsed without a guard. What happens with a missing or
                // malformed value depends on ColorCodec.ParseColor, and any exception it throws
                // leaves the caller to handle.
                HeaderColor = ColorCodec.ParseColor(settingsSection.GetValue(Strings.Get(11858)));
                AccentColor = ColorCodec.ParseColor(settingsSection.GetValue(Strings.Get(11918)));
            }
        }
    }
}
