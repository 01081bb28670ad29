/*
 * Answers feature-restriction queries by forwarding them to a shared static
 * LabelManager2.ProductInfos instance that callers assign beforehand. Each check casts the flag
 * enum to its int value before passing it on.
 */
using System;
using System.Windows.Forms;
using System.Xml.XPath;


namespace PribeVex
{
    /// <summary>
    /// 製品情報
    /// </summary>
    public class ProductInfos
    {
        /// <summary>
        /// 製品
        /// </summary>
        public static int PROGRAM_XLT = 11;

        /// <summary>
        /// CSProductInfosクラス
        /// </summary>
        public static LabelManager2.ProductInfos CsProductInfos;

        /// <summary>
        /// 指定されたフラグの機能が制限されているか
        /// </summary>
        /// <param name="nFlag">機能フラグ</param>
        /// <returns>true:制限されている、false：制限されていない</returns>
        public static bool HasRestriction(VelreDex.FlagsProducts.Flags nFlag)
        {
            var bRet = false;

            // While the instance is unassigned, both checks return false, so every feature reads
            // as unrestricted until setup has run.
            if (CsProductInfos != null)
            {
                bRet = CsProductInfos.HasRestriction((int)nFlag);
            }
            return bRet;
        }

        /// <summary>
        /// 指定されたフラグがユーザーの制限範囲内か
        /// </summary>
        /// <param name="nFlag">機能フラグ</param>
        /// <returns>true:制限されている、false：制限されていない</returns>
        public static bool HasUserRestriction(VelreDex.FlagsProducts.Flags nFlag)
        {
            var bRet = false;
            
            if (CsProductInfos != null)
            {
                bRet = CsProductInfos.HasUserRestriction((int)nFlag);
            }
            return bRet;
        }

        /// <summary>
        /// 拡張機能が有効かどうかを取得します。
        /// </summary>
        public static int GetExtention()
        {
            // No null guard here, unlike the checks above, so calling this before the field is
            // assigned throws NullReferenceException.
            return CsProductInfos.GetExtention();
        }
    }
}
