/*
 * Serializable record for one tree node: its folder object, node type, file, folder and parent
 * paths, display text and progress flags.
 */
using System;

namespace TORTEZA.MailExaminerCommon
{
    [Serializable]
    public class NodeInfo
    {
        public object Fldr;
        public NodeType Nodetype;
        public string FilePath;
        public string ParentNodePath;
        public bool IsCntUpdated;
        public string NodeText;
        public bool Processed;
        public string FolderPath;
        public bool FolderComplete;

    }
}
