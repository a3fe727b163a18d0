/*
 * Supplies one image set per toolbar or rule command, where each set holds four bitmaps from
 * AddinImages for the 100, 125, 150 and 200 percent display scales. Every property builds its
 * SpriteSet on first read, stores it in the matching static field and returns that same object on
 * later reads. The resource suffix is 96 times the scale factor: 125% maps to 96 × 1.25 = 120,
 * 150% to 144 and 200% to 192. Nothing is built until a caller asks for it, so unused commands
 * cost no bitmaps.
 */
namespace ObroVik.AddIns.olOutgoingEmailChecker
{
    using System.Runtime.InteropServices;

    // Add-in Express Sprite Set 
    [ComVisible(false)]
    static class AddinDPISprites
    {
        /// <summary>
        /// Backing caches for the properties below; each stays null until its property is first
        /// read, and no code here ever clears it.
        /// </summary>
        static ObroVik.AddIns.Styles.SpriteSet addressBook;
        static ObroVik.AddIns.Styles.SpriteSet changeRule;
        static ObroVik.AddIns.Styles.SpriteSet checkAccount;
        static ObroVik.AddIns.Styles.SpriteSet checkAttachments;
        static ObroVik.AddIns.Styles.SpriteSet checkWords;
        static ObroVik.AddIns.Styles.SpriteSet delete;
        static ObroVik.AddIns.Styles.SpriteSet moveDown;
        static ObroVik.AddIns.Styles.SpriteSet moveUp;
        static ObroVik.AddIns.Styles.SpriteSet newRule;
        static ObroVik.AddIns.Styles.SpriteSet options;
        /// <summary>
        /// Declared last but filled the same way as the others, by the EmptyRule getter from the
        /// rulempty resources.
        /// </summary>
        static ObroVik.AddIns.Styles.SpriteSet emptyRule;


        /// <summary>
        /// Address book image set; the four bitmaps are loaded from resources on the first read
        /// only.
        /// </summary>
        public static ObroVik.AddIns.Styles.SpriteSet AddressBook
        { 
            get
            {
                // The null test is the only guard against rebuilding, so later reads skip the
                // resource lookups and hand back the cached set.
                if (addressBook == null)
                {
                    addressBook = new ObroVik.AddIns.Styles.SpriteSet();
                    addressBook.Sprite100 = AddinImages.address_book_96;
                    // The 125% slot takes the 120 resource because 96 × 1.25 = 120; the two lines
                    // after it follow the same rule with 1.5 and 2.
                    addressBook.Sprite125 = AddinImages.address_book_120;
                    addressBook.Sprite150 = AddinImages.address_book_144;
                    addressBook.Sprite200 = AddinImages.address_book_192;
                }

                // Callers share this one instance, so a change to one of its Sprite properties is
                // seen by every later reader.
                return addressBook;
            } 
        }

        /// <summary>
        /// Change-rule image set, cached in changeRule on first use.
        /// </summary>
        public static ObroVik.AddIns.Styles.SpriteSet ChangeRule
        { 
            get
            {
                if (changeRule == null)
                {
                    changeRule = new ObroVik.AddIns.Styles.SpriteSet();
                    changeRule.Sprite100 = AddinImages.change_rule_96;
                    changeRule.Sprite125 = AddinImages.change_rule_120;
                    changeRule.Sprite150 = AddinImages.change_rule_144;
                    changeRule.Sprite200 = AddinImages.change_rule_192;
                }

                return changeRule;
            } 
        }

        /// <summary>
        /// Check-account image set; same build-once pattern, with the check_account resources at
        /// all four scales.
        /// </summary>
        public static ObroVik.AddIns.Styles.SpriteSet CheckAccount
        { 
            get
            {
                if (checkAccount == null)
                {
                    checkAccount = new ObroVik.AddIns.Styles.SpriteSet();
                    checkAccount.Sprite100 = AddinImages.check_account_96;
                    checkAccount.Sprite125 = AddinImages.check_account_120;
                    checkAccount.Sprite150 = AddinImages.check_account_144;
                    checkAccount.Sprite200 = AddinImages.check_account_192;
                }

                return checkAccount;
            } 
        }

        /// <summary>
        /// Check-attachments image set, built from the check_attachments resources on the first
        /// read.
        /// </summary>
        public static ObroVik.AddIns.Styles.SpriteSet CheckAttachments
        { 
            get
            {
                if (checkAttachments == null)
                {
                    checkAttachments = new ObroVik.AddIns.Styles.SpriteSet();
                    checkAttachments.Sprite100 = AddinImages.check_attachments_96;
                    checkAttachments.Sprite125 = AddinImages.check_attachments_120;
                    checkAttachments.Sprite150 = AddinImages.check_attachments_144;
                    checkAttachments.Sprite200 = AddinImages.check_attachments_192;
                }

                return checkAttachments;
            } 
        }

        /// <summary>
        /// Check-words image set, built from the check_words resources on the first read.
        /// </summary>
        public static ObroVik.AddIns.Styles.SpriteSet CheckWords
        { 
            get
            {
                if (checkWords == null)
                {
                    checkWords = new ObroVik.AddIns.Styles.SpriteSet();
                    checkWords.Sprite100 = AddinImages.check_words_96;
                    checkWords.Sprite125 = AddinImages.check_words_120;
                    checkWords.Sprite150 = AddinImages.check_words_144;
                    checkWords.Sprite200 = AddinImages.check_words_192;
                }

                return checkWords;
            } 
        }

        /// <summary>
        /// Delete image set; the field shares the property's name apart from case, so the getter's
        /// checks and assignments go to the private field.
        /// </summary>
        public static ObroVik.AddIns.Styles.SpriteSet Delete
        { 
            get
            {
                if (delete == null)
                {
                    delete = new ObroVik.AddIns.Styles.SpriteSet();
                    delete.Sprite100 = AddinImages.delete_96;
                    delete.Sprite125 = AddinImages.delete_120;
                    delete.Sprite150 = AddinImages.delete_144;
                    delete.Sprite200 = AddinImages.delete_192;
                }

                return delete;
            } 
        }

        /// <summary>
        /// Move-down image set, built once from the move_down resources.
        /// </summary>
        public static ObroVik.AddIns.Styles.SpriteSet MoveDown
        { 
            get
            {
                if (moveDown == null)
                {
                    moveDown = new ObroVik.AddIns.Styles.SpriteSet();
                    moveDown.Sprite100 = AddinImages.move_down_96;
                    moveDown.Sprite125 = AddinImages.move_down_120;
                    moveDown.Sprite150 = AddinImages.move_down_144;
                    moveDown.Sprite200 = AddinImages.move_down_192;
                }

                return moveDown;
            } 
        }

        /// <summary>
        /// Move-up image set, built once from the move_up resources.
        /// </summary>
        public static ObroVik.AddIns.Styles.SpriteSet MoveUp
        { 
            get
            {
                if (moveUp == null)
                {
                    moveUp = new ObroVik.AddIns.Styles.SpriteSet();
                    moveUp.Sprite100 = AddinImages.move_up_96;
                    moveUp.Sprite125 = AddinImages.move_up_120;
                    moveUp.Sprite150 = AddinImages.move_up_144;
                    moveUp.Sprite200 = AddinImages.move_up_192;
                }

                return moveUp;
            } 
        }

        /// <summary>
        /// New-rule image set, built once from the new_rule resources.
        /// </summary>
        public static ObroVik.AddIns.Styles.SpriteSet NewRule
        { 
            get
            {
                if (newRule == null)
                {
                    newRule = new ObroVik.AddIns.Styles.SpriteSet();
                    newRule.Sprite100 = AddinImages.new_rule_96;
                    newRule.Sprite125 = AddinImages.new_rule_120;
                    newRule.Sprite150 = AddinImages.new_rule_144;
                    newRule.Sprite200 = AddinImages.new_rule_192;
                }

                return newRule;
            } 
        }

        /// <summary>
        /// Options image set, cached in options on first use.
        /// </summary>
        public static ObroVik.AddIns.Styles.SpriteSet Options
        { 
            get
            {
                if (options == null)
                {
                    options = new ObroVik.AddIns.Styles.SpriteSet();
                    // The resource names here carry a btn_ prefix, unlike the property name, but
                    // keep the same 96/120/144/192 suffix scheme.
                    options.Sprite100 = AddinImages.btn_options_96;
                    options.Sprite125 = AddinImages.btn_options_120;
                    options.Sprite150 = AddinImages.btn_options_144;
                    options.Sprite200 = AddinImages.btn_options_192;
                }

                return options;
            } 
        }


        /// <summary>
        /// Empty-rule image set; it is built in the same way as the other ten properties, only from
        /// differently named resources.
        /// </summary>
        public static ObroVik.AddIns.Styles.SpriteSet EmptyRule
        { 
            get
            {
                if (emptyRule == null)
                {
                    emptyRule = new ObroVik.AddIns.Styles.SpriteSet();
                    // These resources are named rulempty rather than after the property, so a
                    // search for empty_rule will not find them.
                    emptyRule.Sprite100 = AddinImages.rulempty_96;
                    emptyRule.Sprite125 = AddinImages.rulempty_120;
                    emptyRule.Sprite150 = AddinImages.rulempty_144;
                    emptyRule.Sprite200 = AddinImages.rulempty_192;
                }

                return emptyRule;
            } 
        }
    }
}
