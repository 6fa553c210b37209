/*
 * MAPSettings pairs a Node key with a MAPNode holding an image name and a name; the constructor
 * creates only the MAPNode, so Key starts null.
 */
namespace TORTEZA.MailExaminerCommon
{
    public class MAPSettings
    {
        public Node Key;
        public MAPNode node;
        public MAPSettings()
        {
            node = new MAPNode();
        }
    }
    public class MAPNode
    {
        public string Image_Name;
        public string Name;
    }
   
}
