/*
 * Static access point to a LabelManager2.ProductInfos instance stored in CsProductInfos. The
 * restriction queries pass the flag as its integer value and report false while no instance has
 * been assigned.
 */
using System;

namespace VelreDex
{
    using LabelManager2;
    public class ProductInfos
    {
        public static LabelManager2.ProductInfos CsProductInfos;

        public static bool HasRestriction(FlagsProducts.Flags nFlag)
        {
            bool bSet = false;
            if (CsProductInfos != null)
            {
                bSet = CsProductInfos.HasRestriction((int)nFlag);
            }
            return bSet;
        }

        public static bool HasUserRestriction(FlagsProducts.Flags nFlag)
        {
            bool bSet = false;
            if (CsProductInfos != null)
            {
                bSet = CsProductInfos.HasUserRestriction((int)nFlag);
            }
            return bSet;
        }
        /// <summary>
        /// Program code that VariableDescriptionForm compares with Application.ProgramCode to hide
        /// or disable counter and input-control options.
        /// </summary>
        public static int PROGRAM_XLT = 11;

        /// <summary>
        /// Needs CsProductInfos to be assigned beforehand, because it is used without a null check.
        /// </summary>
        public static int GetExtention()
        {
            return CsProductInfos.GetExtention();
        }
        public ProductInfos()
        {
        }
    }
}
