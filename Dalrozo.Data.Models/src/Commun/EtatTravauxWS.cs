/*
 * Plain class of a short Id, a label and a string timestamp.
 */
namespace Dalrozo.Data.Models.Commun
{
    public class EtatTravauxWS
    {
        public short Id { get; set; }
        public string Libelle { get; set; }
        public string TimeStamp { get; set; }
    }
}
