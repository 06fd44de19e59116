/*
 * Holds the user's contact details for a request, and ToString formats them as labelled Japanese
 * text, one field per block.
 */
using System;
using System.Text;

namespace Cydevex.RealNarrators.Activation
{
    public class UserInfo
    {
        public string Address { get; set; }

        public string Mail { get; set; }

        public string OrgName { get; set; }

        public string DivisionName { get; set; }

        public string Name { get; set; }

        public string Shop { get; set; }

        public string Tel { get; set; }


        public override string ToString()
        {
            var sb = new StringBuilder();
            // AppendLine plus the extra Environment.NewLine leaves an empty line after each field.
            sb.AppendLine($"ご担当者様氏名： {Name}{Environment.NewLine}");
            sb.AppendLine($"会社・団体名： {OrgName}{Environment.NewLine}");
            sb.AppendLine($"部署名： {DivisionName}{Environment.NewLine}");
            sb.AppendLine($"住所： {Address}{Environment.NewLine}");
            sb.AppendLine($"電話番号： {Tel}{Environment.NewLine}");
            sb.AppendLine($"Mail： {Mail}{Environment.NewLine}");
            sb.AppendLine($"購入先： {Shop}{Environment.NewLine}");
            return sb.ToString();
        }
    }
}
