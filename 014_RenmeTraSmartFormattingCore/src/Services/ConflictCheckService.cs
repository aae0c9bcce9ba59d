/*
 * Detects pairs of node codes that must not appear together in a format document, using a rule
 * list deserialized from the embedded Conflict resource, where each rule string has the form
 * "left,right1;right2;...". CheckConflicts gathers the node codes of all sites into a
 * case-insensitive set and reports each rule whose left code and at least one right code are both
 * present. CheckAndReWriteConflict passes that result to RemoveCodeAndSaveAnBiaoFormat, which
 * deletes the present right-side nodes and overwrites the file.
 * GetConflictMessageByAnBiaoFormatPath turns the same result into a message built from node names.
 * GetConflicts answers for a single code without reading a document, and the rule list is reloaded
 * on each call, so no state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using System.Text;
using RenmeTra.Bizlogic.Common;
using RenmeTra.SmartFormatting.Core.Contracts;
using RenmeTra.SmartFormatting.Core.Models;
using RenmeTra.SmartFormatting.Core.Properties;

namespace RenmeTra.SmartFormatting.Core.Services
{
    public class ConflictCheckService : IConflictCheckService
    {
        #region 冲突检测服务
        /// <summary>
        /// Returns the counterpart from the first rule that mentions NodeCode, or null if no rule
        /// does. For rule "A,B;C" and NodeCode "A" the whole right side "B;C" is returned, and for
        /// NodeCode "C" the left code "A" is returned. Comparisons ignore case, and right codes are
        /// compared as split, without trimming each one.
        /// </summary>
        public string GetConflicts(string NodeCode)
        {
            string ConflictString = null;
            string json = Encoding.UTF8.GetString(Resources.Conflict);
            var resultData = JsonConvert.DeserializeObject<List<ConflictItem>>(json);
            foreach (var conflict in resultData)
            {
                if(!string.IsNullOrEmpty(conflict.Conflict))
                {
                    // A limit of 2 keeps every comma after the first inside the right part, so
                    // only the text before the first comma is the left code.
                    string[] leftParts = conflict.Conflict.Split(new char[] { ',' }, 2, StringSplitOptions.RemoveEmptyEntries);
                    if(leftParts.Length >= 2)
                    {
                        string LeftCode = leftParts[0].Trim();
                        string RightCode = leftParts[1].Trim();
                        string[] RightCodeParts = RightCode.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                        // The left side is tested first, so a code that appears on both sides of a
                        // rule gets the right side back.
                        if (string.Equals(LeftCode, NodeCode, StringComparison.OrdinalIgnoreCase))
                        {
                            return RightCode;
                        }
                        else if (RightCodeParts.Contains(NodeCode, StringComparer.OrdinalIgnoreCase))
                        {
                            return LeftCode;
                        }
                    }
                }
            }
            return ConflictString;
        }

        /// <summary>
        /// Returns false and leaves the file untouched when it does not exist or no rule fires;
        /// otherwise rewrites the file in place and returns true.
        /// </summary>
        public bool CheckAndReWriteConflict(string AnBiaoFomatPath)
        {
            bool HaveConflict = false;
            if(!File.Exists(AnBiaoFomatPath))
            {
                return false;
            }
            var AnBiaoResult = JSONHelper.DeserializeObject<AnBiaoFormatModel>(File.ReadAllText(AnBiaoFomatPath));

            string json = Encoding.UTF8.GetString(Resources.Conflict);
            var resultData = JsonConvert.DeserializeObject<List<ConflictItem>>(json);

            // If the file deserializes to null, CheckConflicts returns an empty list and nothing
            // is rewritten.
            var ConflictResult = CheckConflicts(AnBiaoResult, resultData);
            if (ConflictResult.Count > 0)
            {
                //存在冲突,直接删除右侧的节点并且保存为新的暗标格式文件
                HaveConflict = true;
                // Only right-side codes are removed; the left node of each fired rule stays in the
                // document.
                RemoveCodeAndSaveAnBiaoFormat(ConflictResult, AnBiaoResult, AnBiaoFomatPath);
            }
            return HaveConflict;
        }

        /// <summary>
        /// 根据暗标格式文件路径，构建冲突提示信息（节点名称版）
        /// </summary>
        public string GetConflictMessageByAnBiaoFormatPath(string anBiaoFomatPath)
        {
            // 1. 校验文件存在性
            if (string.IsNullOrEmpty(anBiaoFomatPath) || !File.Exists(anBiaoFomatPath))
            {
                // Null rather than an empty string signals that there is nothing to report.
                return null;
            }

            // 2. 读取并反序列化暗标格式模型
            var anBiaoModel = JSONHelper.DeserializeObject<AnBiaoFormatModel>(File.ReadAllText(anBiaoFomatPath));
            // A model without sites cannot hold nodes, so no message can result.
            if (anBiaoModel?.anbiaoformat?.sites == null)
            {
                return null;
            }

            // 3. 读取冲突规则库
            string json = Encoding.UTF8.GetString(Resources.Conflict);
            var conflictData = JsonConvert.DeserializeObject<List<ConflictItem>>(json);

            // 4. 检查冲突
            var conflicts = CheckConflicts(anBiaoModel, conflictData);
            if (conflicts.Count == 0)
            {
                return null;
            }

            // 5. 建立 节点代码 → 节点名称 的映射（在 sites 数组里找）
            var nodeNameMap = anBiaoModel.anbiaoformat.sites
                .Where(s => s?.nodes != null)
                .SelectMany(s => s.nodes)
                .Where(n => n != null && !string.IsNullOrEmpty(n.NodeCode))
                .GroupBy(n => n.NodeCode.Trim(), StringComparer.OrdinalIgnoreCase)
                .ToDictionary(
                    g => g.Key,
                    g => g.First().NodeName,
                    StringComparer.OrdinalIgnoreCase
                );

            // 6. 构建提示字符串，并去重
            var sb = new System.Text.StringBuilder();
            // Pair keys compare ignoring case, so the same pair reached through two rules, such as
            // "A,B" and "a,B", is reported once.
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (var conflict in conflicts)
            {
                // Only codes present in the document are listed, not every right code of the rule.
                foreach (string rightCode in conflict.ExistingRightCodes)
                {
                    string pairKey = conflict.LeftCode + "," + rightCode;

                    if (seen.Add(pairKey))
                    {
                        string leftName = ResolveName(conflict.LeftCode, nodeNameMap);
                        string rightName = ResolveName(rightCode, nodeNameMap);

                        sb.Append("存在冲突项目：" + leftName + "【当前节点】；" + rightName + "【冲突节点】；");
                    }
                }
            }

            // Each segment ends in a full-width semicolon; the trailing one is trimmed and
            // replaced by a full stop. The builder is never empty here, because every reported
            // conflict has at least one existing right code.
            return sb.ToString().TrimEnd('；') + "。";
        }

        /// <summary>
        /// 根据节点编码查名称，查不到就返回编码本身
        /// </summary>
        private string ResolveName(string nodeCode, Dictionary<string, string> nameMap)
        {
            // Null or empty codes are returned as they are, without a lookup.
            if (string.IsNullOrEmpty(nodeCode))
            {
                return nodeCode;
            }

            // The code is trimmed because the map keys were trimmed; a node with an empty name
            // falls back to its code.
            if (nameMap.TryGetValue(nodeCode.Trim(), out var name) && !string.IsNullOrEmpty(name))
            {
                return name;
            }

            return nodeCode;
        }

        /// <summary>
        /// Each rule yields at most one ConflictInfo. For nodes {A, C} and rule "A,B;C", the result
        /// has LeftCode A, RightCodes [B, C] and ExistingRightCodes [C]; removal and messages use
        /// only the existing list.
        /// </summary>
        public List<ConflictInfo> CheckConflicts(AnBiaoFormatModel anBiaoList, List<ConflictItem> conflictData)
        {
            List<ConflictInfo> ConflictResultList = new List<ConflictInfo>();
            // A null model, a null rule list or an empty rule list gives an empty list, which
            // callers treat as no conflict.
            if (anBiaoList == null || conflictData == null || !conflictData.Any())
            {
                return ConflictResultList;
            }
            HashSet<string> nodeCodes = GetAllNodeCodes(anBiaoList);
            foreach (var conflict in conflictData)
            {
                if(string.IsNullOrEmpty(conflict.Conflict))
                {
                    continue;
                }
                //格式：,左侧code,右侧code1;右侧code2;......
                var parsed = ParseConflictItem(conflict.Conflict);
                // Rules without a comma, or whose right side holds only blanks, are skipped.
                if (parsed.LeftCode == null || !parsed.RightCodes.Any())
                {
                    continue;
                }
                // The set ignores case, so rule code "a" matches node code "A".
                bool leftExist = nodeCodes.Contains(parsed.LeftCode);
                bool rightExist = parsed.RightCodes.Any(c => nodeCodes.Contains(c));

                if (leftExist && rightExist)
                {
                    var existingRightCodes = parsed.RightCodes.Where(code => nodeCodes.Contains(code)).ToList();
                    ConflictResultList.Add(new ConflictInfo
                    {
                        ConflictItem = conflict.Conflict,
                        LeftCode = parsed.LeftCode,
                        RightCodes = parsed.RightCodes,
                        ExistingRightCodes = existingRightCodes,
                        Message = $"存在冲突，左侧编码【{parsed.LeftCode}】与右侧编码【{string.Join("、", existingRightCodes)}】同时存在"
                    });
                }
            }
            return ConflictResultList;
        }

        /// <summary>
        /// 解析单条冲突字符串
        /// </summary>
        private (string LeftCode, List<string> RightCodes) ParseConflictItem(string conflictString)
        {
            // Uses the same two-part split as GetConflicts, but each right code is trimmed and
            // blanks are dropped. For example, " A , B; ;C " becomes ("A", ["B", "C"]).
            string[] parts = conflictString.Split(new char[] { ',' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2)
            {
                return (null, new List<string>());
            }

            string leftCode = parts[0].Trim();
            // 右侧按;分割
            var rightCodes = parts[1].Trim()
                .Split(new char[] { ';' })
                .Select(code => code.Trim())
                .Where(code => !string.IsNullOrEmpty(code))
                .ToList();

            return (leftCode, rightCodes);
        }

        /// <summary>
        /// 遍历所有节点，提取nodecode（忽略大小写）
        /// </summary>
        private HashSet<string> GetAllNodeCodes(AnBiaoFormatModel anBiaoList)
        {
            // Codes are trimmed and compared ignoring case, so " a " and "A" count as one code.
            HashSet<string> nodeCodes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            if (anBiaoList?.anbiaoformat?.sites == null)
            {
                return nodeCodes;
            }

            // 遍历每个Site
            foreach (var site in anBiaoList.anbiaoformat.sites)
            {
                // Null sites, null node lists, null nodes and empty codes are skipped rather than
                // failing.
                if (site?.nodes == null)
                {
                    continue;
                }
                foreach (var node in site.nodes)
                {
                    if (node == null || string.IsNullOrEmpty(node.NodeCode))
                    {
                        continue;
                    }
                    nodeCodes.Add(node.NodeCode.Trim());
                }
            }

            return nodeCodes;
        }

        private void RemoveCodeAndSaveAnBiaoFormat(List<ConflictInfo> conflictResult,AnBiaoFormatModel anBiaoList, string AnBiaoFomatPath)
        {
            // With no conflicts the method returns before serializing, so the file keeps its exact
            // original text.
            if (conflictResult.Count <= 0)
                return; // 没有冲突，直接返回，不用处理和覆盖文件
            // 1. 对每一个需要删除的目标节点code
            foreach (var conflict in conflictResult)
            {
                // Every present right code is removed from every site, matched by trimmed code and
                // ignoring case.
                foreach (var rightCode in conflict.ExistingRightCodes)
                {
                    // 2. 遍历所有请求体
                    foreach (var site in anBiaoList.anbiaoformat.sites)
                    {
                        // 3. 删除目标节点
                        site.nodes.RemoveAll(x => string.Equals(x.NodeCode?.Trim(), rightCode, StringComparison.OrdinalIgnoreCase));
                    }
                }

            }
            // The whole model is serialized once, after all removals are done.
            string json = JSONHelper.JsonSerializer(anBiaoList);
            // The file is only overwritten if it still exists; a deleted file is not recreated.
            if (File.Exists(AnBiaoFomatPath))
            {
                File.WriteAllText(AnBiaoFomatPath, json);
            }
        }
        #endregion
    }
}
