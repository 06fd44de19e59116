/*
 * Saves a presentation as a .ppsx slide show through PowerPoint's SaveCopyAs, with an optional
 * password. Each overload reopens the presentation from its Path and writes a copy in
 * ppSaveAsOpenXMLShow format without embedding TrueType fonts. Any failure is logged and then
 * rethrown.
 */
using System;
using System.Threading;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using NLog;
using Cydevex.RealNarrators.Exceptions;
using _Application = Microsoft.Office.Interop.PowerPoint._Application;

namespace Cydevex.RealNarrators.PptApp.Export
{
    /// <summary>
    /// ppsxファイルの保存に関する処理を定義します。
    /// </summary>
    public static class PpsxCreator
    {
        /// <summary>
        /// ロガー
        /// </summary>
        private static readonly ILogger _logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// 指定されたプレゼンテーションをppsxファイルとして保存します。
        /// </summary>
        /// <param name="pptPresentation"> ppsxファイルとして保存するプレゼンテーション </param>
        /// <param name="filename"> 保存するppsxファイルの名前 </param>
        /// <param name="token"> キャンセルトークン </param>
        public static void SavePpsx(
            this Context.PptPresentation pptPresentation, 
            string filename,
            CancellationToken token)
        {
            try
            {
                // SaveCopyAs writes a separate file and leaves this presentation's own file name
                // unchanged.
                var presentation = (_Presentation) pptPresentation.Container.Application.Open(pptPresentation.Path);
                presentation.SaveCopyAs(filename, PpSaveAsFileType.ppSaveAsOpenXMLShow, MsoTriState.msoFalse);
            }
            catch (Exception e)
            {
                // throw; rethrows the same exception with its stack trace, so callers still see
                // the failure after it is logged.
                _logger.Error(e);
                throw;
            }
        }

        /// <summary>
        /// 指定されたプレゼンテーションをppsxファイルとして保存します。
        /// </summary>
        /// <param name="pptPresentation"> ppsxファイルとして保存するプレゼンテーション </param>
        /// <param name="filename"> 保存するppsxファイルの名前 </param>
        /// <param name="password"> パスワード </param>
        /// <param name="token"> キャンセルトークン </param>
        public static void SavePpsx(
            this Context.PptPresentation pptPresentation,
            string filename,
            string password,
            CancellationToken token)
        {
            try
            {
                // These checks sit inside the try, so a null or empty password is logged and
                // rethrown like any COM error.
                password.RequireNotNull();
                password.RequireNotEmpty();

                var presentation = (_Presentation) pptPresentation.Container.Application.Open(pptPresentation.Path);
                // The password is set on the reopened presentation before the copy is written, so
                // the saved .ppsx requires it to open.
                presentation.Password = password;
                presentation.SaveCopyAs(filename, PpSaveAsFileType.ppSaveAsOpenXMLShow, MsoTriState.msoFalse);
            }
            catch (Exception e)
            {
                _logger.Error(e);
                throw;
            }
        }
    }
}
