/*
 * Attachment entity holding the file name, label, description, raw file bytes, a GED code, a type
 * and a status, with length caps on the strings. MimeType is excluded from both Json.NET and data
 * contract serialization. ISupportLog is implemented explicitly with NotMapped members: no entry
 * date and no code, the label as Libelle and the file name as Valeur.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Dalrozo.Data.Models.Commun;

public class PieceJointe : Entity, ISupportLog
{
    [System.ComponentModel.DataAnnotations.StringLength(512)]
    public string NomDuFichier { get; set; }
    
    [System.ComponentModel.DataAnnotations.StringLength(150)]
    public string Libelle { get; set; }
    
    [System.ComponentModel.DataAnnotations.StringLength(150)]
    public string Description { get; set; }
    
    /// <summary>
    /// The whole file content is held in memory as a byte array.
    /// </summary>
    public byte[] Fichier { get; set; }
    
    [JsonIgnore]
    [IgnoreDataMember]
    public string MimeType { get; set; }
    
    [System.ComponentModel.DataAnnotations.StringLength(50)]
    public string CodeGED { get; set; }
    
    public TypePieceJointe? TypePieceJointe { get; set; }
    public StatutPieceJointe? StatutPieceJointe { get; set; }
    
    #region ISupportLog

    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    DateTime? ISupportLog.DateSaisie => default;

    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    string ISupportLog.EntityId => this.Id.ToString();

    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    string ISupportLog.Code => null;
    
    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    string ISupportLog.Libelle => this.Libelle;
    
    [System.ComponentModel.DataAnnotations.Schema.NotMapped]
    string ISupportLog.Valeur => this.NomDuFichier;

    #endregion

}
