using Cydevex.RealNarrators.Translation.Dictionary;
using System;
using System.Collections.ObjectModel;

namespace Cydevex.RealNarrators.Translation.Azure
{
    public interface IAzureDictionaryContext : IDisposable
    {
        ObservableCollection<Replacement> Items { get; }

        /// <summary>
        /// 指定されたデータを追加する。
        /// ただしデータベースに対しては即時反映しない。
        /// </summary>
        /// <param name="add"></param>
        void Add(Replacement add);

        /// <summary>
        /// 指定されたデータを挿入または新規追加をする。
        /// 指定された置き換え前のテキストが登録されていなかった場合は、置き換え前テキストをキーに新規追加する。
        /// すでに登録されている場合は、置き換え前テキストをキーに置換後の値を挿入します。
        /// ただしデータベースに対しては即時反映しない。
        /// </summary>
        /// <param name="add"></param>
        void Upsert(Replacement add);

        /// <summary>
        /// 指定されたデータを削除する。
        /// ただしデータベースに対しては即時反映しない。
        /// </summary>
        /// <param name="delete"></param>
        void Delete(Replacement delete);

        /// <summary>
        /// 現在のメモリー上のデータをデータベースファイルに保存する。
        /// </summary>
        void Save();

        /// <summary>
        /// 現在のトランザクションを中止します。
        /// </summary>
        void Cancel();
    }
}
