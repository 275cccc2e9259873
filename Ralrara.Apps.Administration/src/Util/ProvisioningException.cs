/*
 * An exception whose message is a Japanese description of a provisioning error. One constructor
 * builds it from an AppsException's numeric error code and invalid input, using FindErrorMessage.
 * The other takes a ready message, such as a raw response body.
 */
using System;

using Google.GData.Apps;
using Google.GData.Client;

namespace Ralrara.Apps.Administration.Util
{
   public class ProvisioningException : Exception
   {
      private readonly string fMessage;

      public ProvisioningException(AppsException e)
      {
         // ErrorCode is parsed with int.Parse, so a non-numeric code throws FormatException here
         // and no ProvisioningException is built.
         var reason = FindErrorMessage(int.Parse(e.ErrorCode));
         var value = e.InvalidInput;
         // Without invalid input the message is the reason followed by a full stop. Otherwise it
         // is the reason, a colon and the offending value.
         if (value == null || value.Length == 0)
         {
            fMessage = $"{reason}。";
         }
         else
         {
            fMessage = $"{reason}: {value}";
         }
      }

      public ProvisioningException(string message)
      {
         fMessage = message;
      }
      /// <summary>
      /// The base constructor gets no text, so the message comes only from this override.
      /// </summary>
      public override string Message => fMessage;

      /// <summary>
      /// Each known code maps to a fixed text, and 1400 and 1401 share one. Any other code gives a
      /// generic unknown-error text that includes the number.
      /// </summary>
      public static string FindErrorMessage(int errorCode)
      {
         switch (errorCode)
         {
            case 1000: return "不明なエラーです";
            case 1001: return "サーバーがビジー状態です";
            case 1100: return "指定されたユーザー名は最近削除されたため使用できません";
            case 1101: return "指定されたユーザーは停止されています";
            case 1200: return "作成可能なユーザーの上限に達しました";
            case 1201: return "作成可能なニックネームの上限に達しました";
            case 1202: return "指定されたドメインは停止されています";
            case 1203: return "指定されたドメインの機能は利用できません";
            case 1300: return "指定されたオブジェクトはすでに存在します";
            case 1301: return "指定されたオブジェクトは存在しません";
            case 1302: return "指定されたオブジェクトの名前は予約されています";
            case 1303: return "指定されたオブジェクトの名前は無効です";
            case 1306: return "指定されたオブジェクトは下位のオブジェクトを含んでいるため削除できません";
            case 1400: return "名前に使用できない文字が含まれています";
            case 1401: return "名前に使用できない文字が含まれています";
            case 1402: return "パスワードの長さが無効か、使用できない文字が含まれています";
            case 1403: return "ユーザー名に使用できない文字が含まれています";
            case 1404: return "指定されたハッシュ関数名は無効です";
			   case 1405: return "指定されたハッシュ値の長さが無効です";
			   case 1406: return "指定されたメールアドレスは無効です";
			   case 1407: return "指定されたクエリ パラメータの値は無効です";
			   case 1408: return "指定された SSO 署名キーは無効です";
			   case 1500: return "グループに追加できるメールアドレスの上限に達しました";
            case 1501: return "ユーザーに追加できるニックネームの上限に達しました";
            case 1601: return "指定された転送先はすでに存在します";
            case 1602: return "指定可能な転送先の上限に達しました";
            case 1603: return "指定されたルーティング アドレスは無効です";
            case 1700: return "グループのメンバーを循環させることはできません";
            case 1800: return "ドメインのエディションが無効です";
            case 1801: return "指定された値は無効です";
            default: return $"未知のエラー: {errorCode}";
         }
      }
   }
}
