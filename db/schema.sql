-- PostgreSQL schema of Dalrozo, generated from the Entity Framework model (Dalrozo.Data.DbContext) by the provider's DDL
-- (ObjectContext.CreateDatabaseScript()), followed by the rows the code needs to run.
CREATE TABLE "public"."taches" (
    "code_tache" int4 NOT NULL,
    "code_tiers_executant" int4,
    "code_type_activite" int4,
    "code_nature_activite" int4,
    "objet_tache" varchar(50),
    "observations" text,
    "date_tache" timestamp NOT NULL,
    "montant_fournitures" numeric(21,6) NOT NULL,
    "montant_main_d_oeuvre" numeric(21,6) NOT NULL,
    "montant_heure_vehicule" numeric(21,6) NOT NULL,
    "nombre_heure" numeric(21,6) NOT NULL,
    "code_etat_travaux" int2 NOT NULL,
    "numero_tache" varchar(50) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    "code_type_tache" int4,
    PRIMARY KEY ("code_tache")
);
CREATE TABLE "public"."divers_fournitures" (
    "code_df" int4 NOT NULL,
    "libelle" varchar(50),
    "date_fourniture" timestamp NOT NULL,
    "qte" numeric(21,6) NOT NULL,
    "montant_unitaire_ht" numeric(21,6) NOT NULL,
    "facturable" bool NOT NULL,
    "code_bon_de_travaux" int4,
    "code_or" int4,
    "code_tache" int4,
    "code_article" int4,
    "taux_de_tva" numeric(21,6),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_df")
);
CREATE TABLE "public"."article" (
    "code_article" int4 NOT NULL,
    "numero_article" varchar(20) NOT NULL,
    "code_taille" int4,
    "code_couleur" int4,
    "code_conditionnement" int4,
    "code_article_modele" int4 NOT NULL,
    "prix_de_vente" numeric(21,6) NOT NULL,
    "archivage" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_article")
);
CREATE TABLE "public"."article_magasin" (
    "code_am" int4 NOT NULL,
    "code_magasin" int4 NOT NULL,
    "code_article" int4 NOT NULL,
    "code_localisation" int4,
    "quantite_en_stock" numeric(21,6) NOT NULL,
    "stock_mini" int4 NOT NULL,
    "stock_maxi" int4 NOT NULL,
    "capacite_de_stockage" int4 NOT NULL,
    "quantite_mini_de_reappro" numeric(21,6) NOT NULL,
    "quantite_non_utilisable" numeric(21,6) NOT NULL,
    "quantite_reservee" numeric(21,6) NOT NULL,
    "date_de_derniere_entree" timestamp,
    "date_de_derniere_sortie" timestamp,
    "date_de_dernier_inventaire" timestamp,
    "qte_stock_dernier_inventaire" numeric(21,6) NOT NULL,
    "pmp_au_dernier_inventaire" numeric(21,6) NOT NULL,
    "seuil_alerte" int4 NOT NULL,
    "localisation_par_defaut" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_am")
);
CREATE TABLE "public"."magasin" (
    "code_magasin" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "numero" varchar(10),
    "code_tiers_collectivite" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_magasin")
);
CREATE TABLE "public"."tiers" (
    "code_tiers" int4 NOT NULL,
    "code_type_tiers" int4 NOT NULL,
    "nom_ou_raison_sociale" varchar(255) NOT NULL,
    "prenom" varchar(50),
    "numero_tiers" varchar(30),
    "code_analytique" varchar(20),
    "factif" bool NOT NULL,
    "flitige" bool NOT NULL,
    "coef_bpm" numeric(21,6) NOT NULL,
    "code_civilite" int4,
    "code_tiers_collectivite" int4,
    "code_nature_tiers" int4,
    "code_icone" int4,
    "insize_ts" timestamp NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_tiers")
);
CREATE TABLE "public"."tiers_adresse" (
    "code_tad" int4 NOT NULL,
    "code_tiers" int4 NOT NULL,
    "code_adresse" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_tad")
);
CREATE TABLE "public"."adresse" (
    "code_adresse" int4 NOT NULL,
    "adresse_resume" varchar(4000),
    "code_type_adresse" int4 NOT NULL,
    "numero" varchar(15),
    "adresse1" varchar(255),
    "adresse2" varchar(255),
    "code_postal" varchar(10),
    "ville" varchar(50),
    "pays" varchar(20),
    "email" varchar(2500),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_adresse")
);
CREATE TABLE "public"."tiers_affectation" (
    "code_taf" int4 NOT NULL,
    "code_tiers" int4 NOT NULL,
    "code_tiers_pere" int4,
    "date_debut" timestamp NOT NULL,
    "date_fin" timestamp,
    "code_complet" varchar(512) NOT NULL,
    "niveau" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_taf")
);
CREATE TABLE "public"."tiers_caracteristique" (
    "code_tct" int4 NOT NULL,
    "code_tiers" int4 NOT NULL,
    "code_ct" int4 NOT NULL,
    "valeur_numerique" numeric(21,6),
    "valeur_text" varchar(4000),
    "valeur_date" timestamp,
    "code_cv" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_tct")
);
CREATE TABLE "public"."caracteristique" (
    "code_ct" int4 NOT NULL,
    "libelle" varchar(50),
    "code_ct_pere" int4,
    "code_mc" int4,
    "code_cat" int4 NOT NULL,
    "code_type_val_caracteristique" int4 NOT NULL,
    "ordre" int2 NOT NULL,
    "identifiant" int2,
    "unite" text,
    "obligatoire" bool NOT NULL,
    "freleve" bool NOT NULL,
    "factif" bool NOT NULL,
    "code_gc" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_ct")
);
CREATE TABLE "public"."categoriecaracteristique" (
    "code_cat" int4 NOT NULL,
    "libelle" varchar(50),
    "masq_type_tiers" int4 NOT NULL,
    "masq_type_patrimoine" int4 NOT NULL,
    "masq_type_autre" int4 NOT NULL,
    "ordre" int2 NOT NULL,
    "factif" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_cat")
);
CREATE TABLE "public"."modelecaracteristique" (
    "code_mc" int4 NOT NULL,
    "libelle" varchar(50),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_mc")
);
CREATE TABLE "public"."caracteristiqueliste" (
    "code_cv" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "code_ct" int4 NOT NULL,
    "code_cv_pere" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_cv")
);
CREATE TABLE "public"."nature_tiers" (
    "code_nature_tiers" int4 NOT NULL,
    "libelle" varchar(50),
    "numero" varchar(50),
    "code_type_tiers" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_nature_tiers")
);
CREATE TABLE "public"."tiersrole_affectation" (
    "code_tr" int4 NOT NULL,
    "code_tiers" int4 NOT NULL,
    "code_role" int4 NOT NULL,
    "date_debut" timestamp NOT NULL,
    "date_fin" timestamp,
    "commentaires" varchar(255),
    "role_principal" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_tr")
);
CREATE TABLE "public"."qualification" (
    "code_qualification" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "taux_horaire" numeric(21,6) NOT NULL,
    "droit_habillement" numeric(21,6) NOT NULL,
    "droit_outillage" numeric(21,6) NOT NULL,
    "droit_materiel" numeric(21,6) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_qualification")
);
CREATE TABLE "public"."nature_service" (
    "code_nature_service" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "niveau" int2,
    "code_icone" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_nature_service")
);
CREATE TABLE "public"."type_activite" (
    "code_type_activite" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "libelle_complet" varchar(100),
    "activite_parc_auto" bool NOT NULL,
    "farchive" bool NOT NULL,
    "unite_travaux" varchar(20),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_type_activite")
);
CREATE TABLE "public"."magasinlocalisation" (
    "code_localisation" int4 NOT NULL,
    "code_localisation_pere" int4,
    "code_type_localisation" int2 NOT NULL,
    "code_magasin" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "libelle_complet" varchar(4000),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_localisation")
);
CREATE TABLE "public"."article_modele" (
    "code_article_modele" int4 NOT NULL,
    "designation" varchar(100) NOT NULL,
    "unite_de_gestion" varchar(30),
    "hors_stock" bool NOT NULL,
    "generique" bool NOT NULL,
    "code_type_article" int2 NOT NULL,
    "code_nature_article" int2 NOT NULL,
    "code_domaine" int4 NOT NULL,
    "code_famille" int4 NOT NULL,
    "code_sous_famille" int4,
    "code_ca" int4,
    "faffecter" bool NOT NULL,
    "divisibilite" bool NOT NULL,
    "archivage" bool NOT NULL,
    "fnepluscommander" bool NOT NULL,
    "gestion_lot" bool NOT NULL,
    "fpret" bool NOT NULL,
    "quantite_en_commande" numeric(21,6) NOT NULL,
    "code_taux_tva" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_article_modele")
);
CREATE TABLE "public"."categorie_article" (
    "code_ca" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_ca")
);
CREATE TABLE "public"."domaine" (
    "code_domaine" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_domaine")
);
CREATE TABLE "public"."famille" (
    "code_famille" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_famille")
);
CREATE TABLE "public"."photos" (
    "code_photo" int4 NOT NULL,
    "code_pa" int4,
    "code_tiers" int4,
    "code_article_modele" int4,
    "code_user" int4,
    "photo" bytea,
    "code_domaine" int4,
    "code_famille" int4,
    "code_sous_famille" int4,
    "code_categorie" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_photo")
);
CREATE TABLE "public"."sous_famille" (
    "code_sous_famille" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_sous_famille")
);
CREATE TABLE "public"."taux_tva" (
    "code_taux_tva" int4 NOT NULL,
    "taux_de_tva" numeric(21,6) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_taux_tva")
);
CREATE TABLE "public"."conditionnement_article" (
    "code_conditionnement" int4 NOT NULL,
    "libelle" varchar(50),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_conditionnement")
);
CREATE TABLE "public"."couleur" (
    "code_couleur" int4 NOT NULL,
    "libelle" varchar(20),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_couleur")
);
CREATE TABLE "public"."taille" (
    "code_taille" int4 NOT NULL,
    "libelle" varchar(30),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_taille")
);
CREATE TABLE "public"."bon_de_travaux" (
    "code_bon_de_travaux" int4 NOT NULL,
    "code_tiers_executant" int4 NOT NULL,
    "code_intervention" int4 NOT NULL,
    "code_type_activite" int4,
    "code_tiers_agent" int4,
    "temps_estime" numeric(21,6) NOT NULL,
    "localisation_des_travaux" varchar(50),
    "nature_des_travaux" varchar(50),
    "description_des_travaux" varchar(4000),
    "observations" varchar(4000),
    "date_bon" timestamp NOT NULL,
    "date_de_debut" timestamp,
    "date_de_fin" timestamp,
    "date_programmee" timestamp,
    "date_programmee_fin" timestamp,
    "avancement_des_travaux" numeric(21,6) NOT NULL,
    "freprogrammee" bool NOT NULL,
    "code_programmation" int2 NOT NULL,
    "facture" bool NOT NULL,
    "facturable" int2 NOT NULL,
    "ordre" int2 NOT NULL,
    "code_priorite" int4,
    "qte_unite_travaux" numeric(21,6),
    "montant_fournitures" numeric(21,6) NOT NULL,
    "montant_main_d_oeuvre" numeric(21,6) NOT NULL,
    "montant_heure_vehicule" numeric(21,6) NOT NULL,
    "nombre_d_heures" numeric(21,6) NOT NULL,
    "code_etat_travaux" int2 NOT NULL,
    "numero_de_bon_de_travaux" varchar(20) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_bon_de_travaux")
);
CREATE TABLE "public"."bon_de_sortie" (
    "code_bon_de_sortie" int4 NOT NULL,
    "date_de_sortie" timestamp NOT NULL,
    "code_tiers_demandeur" int4,
    "code_bon_de_travaux" int4,
    "code_or" int4,
    "code_tache" int4,
    "code_dfo" int4,
    "code_bpr" int4,
    "numero_de_bon_de_sortie" text,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_bon_de_sortie")
);
CREATE TABLE "public"."bon_pret" (
    "code_bpr" int4 NOT NULL,
    "code_tiers_gestionnaire" int4,
    "numero_pret" text,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_bpr")
);
CREATE TABLE "public"."demande_fourniture" (
    "code_dfo" int4 NOT NULL,
    "date_dde" timestamp NOT NULL,
    "objet" varchar(100),
    "code_etat_demande" int2 NOT NULL,
    "code_etat_livraison" int2 NOT NULL,
    "demandeur" varchar(255),
    "date_decision" timestamp,
    "commentaire_decision" varchar(100),
    "code_type_dfo" int4 NOT NULL,
    "code_type_ventil" int4 NOT NULL,
    "montant_livre" numeric(21,6) NOT NULL,
    "code_priorite" int4,
    "code_tiers_gestionnaire" int4,
    "demande_par_messagerie" bool NOT NULL,
    "suivi_demande" bool NOT NULL,
    "code_tiers_magasinier" int4,
    "code_tiers_demandeur" int4,
    "code_bon_de_travaux" int4,
    "code_or" int4,
    "code_tache" int4,
    "code_type_patrimoine" int4,
    "code_pa" int4,
    "code_paf" int4,
    "code_tiers_prop_pa" int4,
    "code_tiers_serv_pa" int4,
    "code_budget_pa" int4,
    "code_magasin_demandeur" int4,
    "date_souhaitee" timestamp,
    "code_etat_travaux" int2 NOT NULL,
    "numero_dfo" varchar(50) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_dfo")
);
CREATE TABLE "public"."orv" (
    "code_or" int4 NOT NULL,
    "objet_des_reparations" varchar(100) NOT NULL,
    "description_des_travaux" varchar(4000),
    "code_etat_demande" int2 NOT NULL,
    "date_or" timestamp NOT NULL,
    "date_entree" timestamp,
    "date_programmee_debut" timestamp,
    "date_programmee_fin" timestamp,
    "compteur" int4 NOT NULL,
    "code_tiers_executant" int4 NOT NULL,
    "code_pa" int4 NOT NULL,
    "code_paf" int4 NOT NULL,
    "code_nature_activite" int4,
    "code_tiers_agent" int4,
    "code_priorite" int4,
    "code_tiers_prop_pa" int4,
    "code_tiers_serv_pa" int4,
    "code_tiers_contact" int4,
    "temps_estime" numeric(21,6) NOT NULL,
    "montant_prestations" numeric(21,6) NOT NULL,
    "demande_par_messagerie" bool NOT NULL,
    "suivi_demande" bool NOT NULL,
    "code_programmation" int2 NOT NULL,
    "fvehdispo" bool NOT NULL,
    "montant_fournitures" numeric(21,6) NOT NULL,
    "montant_main_d_oeuvre" numeric(21,6) NOT NULL,
    "montant_heure_vehicule" numeric(21,6) NOT NULL,
    "nombre_heure" numeric(21,6) NOT NULL,
    "code_etat_travaux" int2 NOT NULL,
    "numero_or" varchar(20) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_or")
);
CREATE TABLE "public"."heure_agent" (
    "code_heure_agent" int4 NOT NULL,
    "code_tiers_agent" int4 NOT NULL,
    "code_tiers_service" int4 NOT NULL,
    "code_heure_supp" int4,
    "taux_horaire" numeric(21,6) NOT NULL,
    "taux_heures_supplementaires" numeric(21,6) NOT NULL,
    "code_type_mo" int2 NOT NULL,
    "taux_frais" numeric(21,6) NOT NULL,
    "nb_frais" numeric(21,6) NOT NULL,
    "etat_heure_agent" int2 NOT NULL,
    "code_qualification" int4,
    "libelle" text,
    "code_type_activite" int4,
    "code_type_heure" int4,
    "code_typefrais" int4,
    "date_realisation" timestamp NOT NULL,
    "nb_heure_dec" numeric(21,6) NOT NULL,
    "nb_heure_dec_plan" numeric(21,6) NOT NULL,
    "facturable" bool NOT NULL,
    "code_bon_de_travaux" int4,
    "code_or" int4,
    "code_tache" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_heure_agent")
);
CREATE TABLE "public"."taux_heure_supp" (
    "code_heure_supp" int4 NOT NULL,
    "taux_heure_supp" numeric(21,6) NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_heure_supp")
);
CREATE TABLE "public"."intervention_patrimoine" (
    "code_ipa" int4 NOT NULL,
    "code_pa" int4 NOT NULL,
    "code_paf" int4,
    "code_intervention" int4,
    "code_or" int4,
    "code_tache" int4,
    "repartition" numeric(21,6) NOT NULL,
    "code_tiers_prop_pa" int4,
    "code_tiers_serv_pa" int4,
    "code_budget_pa" int4,
    "ordre" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_ipa")
);
CREATE TABLE "public"."patrimoinecontrole_historique" (
    "code_coh" int4 NOT NULL,
    "code_pco" int4 NOT NULL,
    "date_controle" timestamp NOT NULL,
    "code_etat_controle" int4,
    "commentaire" varchar(4000),
    "code_ipa" int4 NOT NULL,
    "compteur_controle" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_coh")
);
CREATE TABLE "public"."patrimoinecontrole_affectation" (
    "code_pco" int4 NOT NULL,
    "code_pco_pere" int4,
    "code_pa" int4 NOT NULL,
    "code_mco" int4 NOT NULL,
    "code_periodicite1" int4,
    "code_periodicite2" int4,
    "falertable" bool NOT NULL,
    "date_debut" timestamp NOT NULL,
    "date_fin" timestamp,
    "observations" varchar(4000),
    "date_dernier_controle" timestamp,
    "date_prochain_controle" timestamp,
    "compteur_dernier_controle" int4,
    "compteur_prochain_controle" int4,
    "code_dernier_coh" int4,
    "nbjouranticipationalerte" int4 NOT NULL,
    "compteuranticipationalerte" int4 NOT NULL,
    "nboccurencemaxi" int4,
    "nbcontroleseffectues" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_pco")
);
CREATE TABLE "public"."modelecontrole" (
    "code_mco" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "code_cec" int4 NOT NULL,
    "code_type_controle" int4 NOT NULL,
    "masq_type_patrimoine" int4 NOT NULL,
    "mask_type_bon" int4 NOT NULL,
    "code_nature_activite" int4,
    "nboccurencemaxi" int4,
    "observations" varchar(4000),
    "code_etat_controle_defaut" int4,
    "fpersonnalisermail" bool NOT NULL,
    "objetmailobs" varchar(255),
    "phrasemailobs" varchar(4000),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_mco")
);
CREATE TABLE "public"."categorieetatcontrole" (
    "code_cec" int4 NOT NULL,
    "libelle_categorie" varchar(50) NOT NULL,
    "masq_type_patrimoine" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_cec")
);
CREATE TABLE "public"."etat_controle" (
    "code_etat_controle" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "code_cec" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_etat_controle")
);
CREATE TABLE "public"."modelcontrolcolumnmsg" (
    "code_mco_cm" int4 NOT NULL,
    "code_mco" int4 NOT NULL,
    "id_column" int2 NOT NULL,
    "label_column" varchar(255),
    "ordre" int2 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_mco_cm")
);
CREATE TABLE "public"."nature_d_activite" (
    "code_nature_activite" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "libelle_complet" varchar(100),
    "numero" varchar(20),
    "code_nature_activite_pere" int4,
    "farchive" bool NOT NULL,
    "frequestonly" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_nature_activite")
);
CREATE TABLE "public"."modelecontroleverif" (
    "code_mcov" int4 NOT NULL,
    "code_mco" int4 NOT NULL,
    "libelle" varchar(255),
    "code_cec" int4 NOT NULL,
    "code_etat_controle_defaut" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_mcov")
);
CREATE TABLE "public"."patrimoine" (
    "code_pa" int4 NOT NULL,
    "libelle" varchar(100) NOT NULL,
    "code_icone" int4 NOT NULL,
    "numero_patrimoine1" varchar(50),
    "numero_patrimoine2" varchar(20),
    "numero_patrimoine3" varchar(50),
    "archivage" bool NOT NULL,
    "date_entree" timestamp NOT NULL,
    "date_sortie" timestamp,
    "libelle_complet" varchar(4000) NOT NULL,
    "fpret" bool NOT NULL,
    "flocation" bool NOT NULL,
    "code_nature_patrimoine" int4,
    "code_proprietaire_budget" int4,
    "code_analytique" varchar(20),
    "code_etat_patrimoine" int4,
    "upsize_ts" timestamp NOT NULL,
    "code_type_patrimoine" int4 NOT NULL,
    PRIMARY KEY ("code_pa")
);
CREATE TABLE "public"."patrimoine_affectation" (
    "code_paf" int4 NOT NULL,
    "code_pa" int4 NOT NULL,
    "code_pa_pere" int4,
    "date_debut" timestamp NOT NULL,
    "date_fin" timestamp,
    "code_complet" varchar(512) NOT NULL,
    "libelle_complet" varchar(4000) NOT NULL,
    "niveau" int4 NOT NULL,
    "quantite" numeric(21,6) NOT NULL,
    "desinvestissement" bool NOT NULL,
    "code_pa_equipement" int4,
    "code_tiers" int4,
    "code_tiers_agent" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_paf")
);
CREATE TABLE "public"."bons_roletiers" (
    "code_brt" int4 NOT NULL,
    "code_role" int4 NOT NULL,
    "code_tiers" int4,
    "date_debut" timestamp NOT NULL,
    "date_fin" timestamp,
    "commentaires" varchar(225),
    "code_pa" int4,
    "code_pco" int4,
    "code_lip" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_brt")
);
CREATE TABLE "public"."nature_patrimoine" (
    "code_nature_patrimoine" int4 NOT NULL,
    "libelle" varchar(50),
    "code_type_patrimoine" int4 NOT NULL,
    "code_complet" varchar(50) NOT NULL,
    "libelle_complet" varchar(255) NOT NULL,
    "ftypecoutdef_utilitaire" int2 NOT NULL,
    "cout_horaire_utilitaire" numeric(21,6) NOT NULL,
    "cout_km_norm_utilitaire" numeric(21,6) NOT NULL,
    "cout_km_supp_utilitaire" numeric(21,6) NOT NULL,
    "cout_forfaitaire_utilitaire" numeric(21,6) NOT NULL,
    "code_nature_patrimoine_pere" int4,
    "farchive" bool NOT NULL,
    "ordre" int2 NOT NULL,
    "code_icone" int4,
    "code_type_nature" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_nature_patrimoine")
);
CREATE TABLE "public"."pieces_jointes" (
    "code_pj" int4 NOT NULL,
    "filename" varchar(512),
    "libelle" varchar(150),
    "description" varchar(150),
    "code_ged" varchar(50),
    "code_type_pj" int4,
    "status" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_pj")
);
CREATE TABLE "public"."patrimoineequipement_caract" (
    "code_paeq_ct" int4 NOT NULL,
    "code_pa" int4 NOT NULL,
    "code_pj" int4,
    "code_ct" int4 NOT NULL,
    "valeur_numerique" numeric(21,6),
    "valeur_text" varchar(4000),
    "valeur_date" timestamp,
    "code_cv" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_paeq_ct")
);
CREATE TABLE "public"."releveequipementcaract" (
    "code_paeq_ct" int4 NOT NULL,
    "code_creleve" int4 NOT NULL,
    PRIMARY KEY ("code_paeq_ct", "code_creleve")
);
CREATE TABLE "public"."valeurcaracteristiquereleve" (
    "code_creleve" int4 NOT NULL,
    "date_releve" timestamp,
    "code_eda_ref" int4,
    "valeur_numerique" numeric(21,6),
    "valeur_text" varchar(4000),
    "valeur_date" timestamp,
    "code_cv" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_creleve")
);
CREATE TABLE "public"."patrimoineelementdeclaratif" (
    "code_eda" int4 NOT NULL,
    "code_pa" int4 NOT NULL,
    "code_ed" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_eda")
);
CREATE TABLE "public"."patrimoine_caracteristique" (
    "code_pa_ct" int4 NOT NULL,
    "code_pa" int4 NOT NULL,
    "code_eda_ref" int4,
    "code_pj" int4,
    "code_ct" int4 NOT NULL,
    "valeur_numerique" numeric(21,6),
    "valeur_text" varchar(4000),
    "valeur_date" timestamp,
    "code_cv" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_pa_ct")
);
CREATE TABLE "public"."releveelementcaract" (
    "code_pa_ct" int4 NOT NULL,
    "code_creleve" int4 NOT NULL,
    PRIMARY KEY ("code_pa_ct", "code_creleve")
);
CREATE TABLE "public"."patrimoinecaractliste" (
    "code_pa_ct" int4 NOT NULL,
    "code_cv" int4 NOT NULL,
    PRIMARY KEY ("code_pa_ct", "code_cv")
);
CREATE TABLE "public"."valeurcaractreleveliste" (
    "code_creleve" int4 NOT NULL,
    "code_cv" int4 NOT NULL,
    PRIMARY KEY ("code_creleve", "code_cv")
);
CREATE TABLE "public"."patrimoineeqtcaractliste" (
    "code_paeq_ct" int4 NOT NULL,
    "code_cv" int4 NOT NULL,
    PRIMARY KEY ("code_paeq_ct", "code_cv")
);
CREATE TABLE "public"."type_de_voie" (
    "code_type_de_voie" int4 NOT NULL,
    "libelle" varchar(50),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_type_de_voie")
);
CREATE TABLE "public"."patrimoine_adresse" (
    "code_pad" int4 NOT NULL,
    "code_pa" int4 NOT NULL,
    "code_adresse" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_pad")
);
CREATE TABLE "public"."patrimoine_classification" (
    "code_pacl" int4 NOT NULL,
    "code_pa" int4 NOT NULL,
    "code_classification" int4 NOT NULL,
    "code_premiere_classification" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_pacl")
);
CREATE TABLE "public"."classification" (
    "code_classification" int4 NOT NULL,
    "libelle" varchar(100) NOT NULL,
    "code_classification_pere" int4,
    "code_premiere_classification" int4,
    "masq_type_patrimoine" int4 NOT NULL,
    "code_type_classification" int4 NOT NULL,
    "code_complet" varchar(512),
    "libelle_complet" varchar(4000),
    "numero" varchar(10),
    "niveau" int2 NOT NULL,
    "code_icone" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_classification")
);
CREATE TABLE "public"."periodicite" (
    "code_periodicite" int4 NOT NULL,
    "code_type_periodicite" int2 NOT NULL,
    "date_debut" timestamp NOT NULL,
    "date_fin" timestamp,
    "periodicite" int4 NOT NULL,
    "jourdumois" int2 NOT NULL,
    "flundi" bool NOT NULL,
    "fmardi" bool NOT NULL,
    "fmercredi" bool NOT NULL,
    "fjeudi" bool NOT NULL,
    "fvendredi" bool NOT NULL,
    "fsamedi" bool NOT NULL,
    "fdimanche" bool NOT NULL,
    "libelle" text,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_periodicite")
);
CREATE TABLE "public"."patrimoinecontrole_histoverif" (
    "code_cohv" int4 NOT NULL,
    "code_coh" int4 NOT NULL,
    "code_mcov" int4 NOT NULL,
    "code_etat_controle" int4,
    "commentaire" varchar(4000),
    "code_pa" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_cohv")
);
CREATE TABLE "public"."heure_vehicule" (
    "code_heure_vehicule" int4 NOT NULL,
    "code_pa" int4 NOT NULL,
    "nombre_km" int4 NOT NULL,
    "nombre_km_supp" int4 NOT NULL,
    "cout_horaire" numeric(21,6) NOT NULL,
    "cout_km_norm" numeric(21,6) NOT NULL,
    "cout_km_supp" numeric(21,6) NOT NULL,
    "cout_forfaitaire" numeric(21,6) NOT NULL,
    "code_mode_calcul_cout" int2 NOT NULL,
    "etat_heure_vehicule" int2 NOT NULL,
    "nombre_forfait" numeric(21,6) NOT NULL,
    "cout_vehicule" numeric(21,6) NOT NULL,
    "date_realisation" timestamp NOT NULL,
    "nb_heure_dec" numeric(21,6) NOT NULL,
    "nb_heure_dec_plan" numeric(21,6) NOT NULL,
    "facturable" bool NOT NULL,
    "code_bon_de_travaux" int4,
    "code_or" int4,
    "code_tache" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_heure_vehicule")
);
CREATE TABLE "public"."type_frais" (
    "code_typefrais" int4 NOT NULL,
    "libelle_frais" varchar(50) NOT NULL,
    "taux_frais" numeric(21,6) NOT NULL,
    "type" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_typefrais")
);
CREATE TABLE "public"."type_heure" (
    "code_type_heure" int4 NOT NULL,
    "libelle_type_heure" varchar(50) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_type_heure")
);
CREATE TABLE "public"."priorite" (
    "code_priorite" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "description" varchar(100),
    "code_type_priorite" int2 NOT NULL,
    "nb_jours" int2 NOT NULL,
    "couleur_item" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_priorite")
);
CREATE TABLE "public"."intervention" (
    "code_intervention" int4 NOT NULL,
    "objet_de_l_intervention" varchar(100) NOT NULL,
    "description_des_travaux" varchar(4000),
    "lieu_d_intervention" varchar(255),
    "code_pa" int4,
    "code_type_patrimoine" int4,
    "nb_equipement" int4 NOT NULL,
    "date_de_demande" timestamp NOT NULL,
    "code_etat_demande" int2 NOT NULL,
    "etat_devis" int2 NOT NULL,
    "code_tiers_demandeur" int4 NOT NULL,
    "demandeur" varchar(50),
    "code_tiers_gestionnaire" int4,
    "code_nature_activite" int4,
    "code_priorite" int4,
    "code_projet" int4,
    "intervention_permanente" bool NOT NULL,
    "demande_par_messagerie" bool NOT NULL,
    "suivi_demande" bool NOT NULL,
    "editer_accuse_reception" bool NOT NULL,
    "travaux_imperatifs" bool NOT NULL,
    "commentaire_decision" varchar(200),
    "date_de_decision" timestamp,
    "coordonnee_x" numeric(21,6),
    "coordonnee_y" numeric(21,6),
    "montant_estime_fournitures" numeric(21,6) NOT NULL,
    "montant_estime_main_d_oeuvre" numeric(21,6) NOT NULL,
    "montant_estime_heure_vehicule" numeric(21,6) NOT NULL,
    "montant_estime_pret" numeric(21,6) NOT NULL,
    "montant_estime_prestations" numeric(21,6) NOT NULL,
    "montant_fournitures" numeric(21,6) NOT NULL,
    "montant_main_d_oeuvre" numeric(21,6) NOT NULL,
    "montant_heure_vehicule" numeric(21,6) NOT NULL,
    "montant_pret" numeric(21,6) NOT NULL,
    "montant_prestations" numeric(21,6) NOT NULL,
    "nombre_d_heures" numeric(21,6),
    "code_etat_travaux" int2 NOT NULL,
    "numero_d_intervention" varchar(20) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_intervention")
);
CREATE TABLE "public"."projet" (
    "code_projet" int4 NOT NULL,
    "libelle" varchar(100) NOT NULL,
    "code_etat_travaux" int2 NOT NULL,
    "numero_de_projet" varchar(20) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_projet")
);
CREATE TABLE "public"."categorie_roletiers" (
    "code_cat" int4 NOT NULL,
    "libelle" varchar(100) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_cat")
);
CREATE TABLE "public"."role_tiers" (
    "code_role" int4 NOT NULL,
    "code_cat" int4 NOT NULL,
    "libelle" varchar(100) NOT NULL,
    "masq_type_tiers" int4 NOT NULL,
    "masq_type_patrimoine" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_role")
);
CREATE TABLE "public"."categoriecaract_tiers" (
    "code_cattiers" int4 NOT NULL,
    "code_tiers" int4 NOT NULL,
    "code_cat" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_cattiers")
);
CREATE TABLE "public"."type_tiers" (
    "code_type_tiers" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_type_tiers")
);
CREATE TABLE "public"."civilites" (
    "code_civilite" int4 NOT NULL,
    "contact_title_label" varchar(50) NOT NULL,
    "contact_title_index" varchar(100),
    "contact_title_description" varchar(150),
    "contact_title_active" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_civilite")
);
CREATE TABLE "public"."etat_de_demande" (
    "code_etat_demande" int2 GENERATED BY DEFAULT AS IDENTITY NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_etat_demande")
);
CREATE TABLE "public"."etat_travaux" (
    "code_etat_travaux" int2 GENERATED BY DEFAULT AS IDENTITY NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "upsize_ts" varchar(10) NOT NULL,
    PRIMARY KEY ("code_etat_travaux")
);
CREATE TABLE "public"."nature_des_travaux" (
    "code_nature_travaux" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "nature_parcauto" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_nature_travaux")
);
CREATE TABLE "public"."objet_intervention" (
    "code_objet" int4 NOT NULL,
    "libelle" varchar(100),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_objet")
);
CREATE TABLE "public"."tournee" (
    "code_tournee" int4 NOT NULL,
    "libelle" text NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_tournee")
);
CREATE TABLE "public"."tourneetiers" (
    "code_tournee_tiers" int4 NOT NULL,
    "code_tournee" int4 NOT NULL,
    "code_tiers" int4 NOT NULL,
    "ordre" int2 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_tournee_tiers")
);
CREATE TABLE "public"."type_adresse" (
    "code_type_adresse" int4 NOT NULL,
    "libelle" varchar(400),
    "masq_type_tiers" int4 NOT NULL,
    "masq_type_patrimoine" int4 NOT NULL,
    "modifiable" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_type_adresse")
);
CREATE TABLE "public"."type_patrimoine" (
    "code_type_patrimoine" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_type_patrimoine")
);
CREATE TABLE "public"."typevaleurcaracteristique" (
    "code_type_val_caracteristique" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_type_val_caracteristique")
);
CREATE TABLE "public"."utilisateur_alertecontrole" (
    "code_uac" int4 NOT NULL,
    "code_pco" int4,
    "code_mco" int4,
    "compteuranticipationalerte" int4 NOT NULL,
    "nbjouranticipationalerte" int4 NOT NULL,
    "factif" bool NOT NULL,
    "code_user" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_uac")
);
CREATE TABLE "public"."utilisateur" (
    "code_user" int4 NOT NULL,
    "mdp" varchar(50) NOT NULL,
    "email" varchar(255),
    "hashed_pwd" bytea,
    "salt" bytea,
    "nom" varchar(50) NOT NULL,
    "login" varchar(50) NOT NULL,
    "code_tiers_agent" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_user")
);
CREATE TABLE "public"."groupe" (
    "code_groupe" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_groupe")
);
CREATE TABLE "public"."alertecontroletiers" (
    "id" int4 NOT NULL,
    "code_user" int4 NOT NULL,
    "code_tiers" int4 NOT NULL,
    "code_type_patrimoine" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("id")
);
CREATE TABLE "public"."utilisateur_alertepermisformat" (
    "code_uap" int4 NOT NULL,
    "code_cattiers" int4 NOT NULL,
    "nbjouranticipationalerte" int4 NOT NULL,
    "factif" bool NOT NULL,
    "code_user" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_uap")
);
CREATE TABLE "public"."elementdeclaratif" (
    "code_ed" int4 NOT NULL,
    "libelle" varchar(100),
    "masq_type_patrimoine" int4 NOT NULL,
    "modifiable" bool NOT NULL,
    "code_icone" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    "code_ed_pere" int4,
    "code_ed_modele" int4,
    "code_type_ed" int4 NOT NULL,
    PRIMARY KEY ("code_ed")
);
CREATE TABLE "public"."caracteristiquevaleurdefaut" (
    "code_ed_ct" int4 NOT NULL,
    "code_ed" int4 NOT NULL,
    "code_ct" int4 NOT NULL,
    "valeur_numerique_defaut" numeric(21,6),
    "valeur_text_defaut" varchar(4000),
    "valeur_date_defaut" timestamp,
    "code_cv_defaut" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_ed_ct")
);
CREATE TABLE "public"."etat_patrimoine" (
    "code_etat_patrimoine" int4 NOT NULL,
    "masq_type_patrimoine" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_etat_patrimoine")
);
CREATE TABLE "public"."libellepatrimoinedetail" (
    "code_lpd" int4 NOT NULL,
    "code_lp" int4 NOT NULL,
    "code_type" int4 NOT NULL,
    "code_ct" int4,
    "valeur_text" varchar(100),
    "ordre" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_lpd")
);
CREATE TABLE "public"."libellepatrimoine" (
    "code_lp" int4 NOT NULL,
    "code_type_patrimoine" int4 NOT NULL,
    "active" bool NOT NULL,
    "libelle" varchar(100) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_lp")
);
CREATE TABLE "public"."libellepatrimoinenature" (
    "code_lp" int4 NOT NULL,
    "code_nature_patrimoine" int4 NOT NULL,
    PRIMARY KEY ("code_lp", "code_nature_patrimoine")
);
CREATE TABLE "public"."listepatrimoine_ligne" (
    "code_lipl" int4 NOT NULL,
    "code_lip" int4 NOT NULL,
    "code_pa" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_lipl")
);
CREATE TABLE "public"."listepatrimoines" (
    "id" int4 GENERATED BY DEFAULT AS IDENTITY NOT NULL,
    "type" int4 NOT NULL,
    "timestamp" timestamp NOT NULL,
    PRIMARY KEY ("id")
);
CREATE TABLE "public"."modelecontrole_article" (
    "code_mco" int4 NOT NULL,
    "code_article_modele" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_mco", "code_article_modele")
);
CREATE TABLE "public"."patrimoinenotation_caract" (
    "code_panc" int4 NOT NULL,
    "code_pan" int4 NOT NULL,
    "code_ct" int4 NOT NULL,
    "code_ct_valeur" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_panc")
);
CREATE TABLE "public"."patrimoinenotation" (
    "code_pan" int4 NOT NULL,
    "code_type_patrimoine" int4 NOT NULL,
    "code_ct" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_pan")
);
CREATE TABLE "public"."patrimoinenotation_nature" (
    "code_pan" int4 NOT NULL,
    "code_nature_patrimoine" int4 NOT NULL,
    PRIMARY KEY ("code_pan", "code_nature_patrimoine")
);
CREATE TABLE "public"."roletiers_alertecontrolelog" (
    "code_tacl" int4 NOT NULL,
    "code_tac" int4 NOT NULL,
    "code_pco" int4 NOT NULL,
    "code_tiers" int4 NOT NULL,
    "date_notification" timestamp NOT NULL,
    "compteur_notification" int4,
    "date_prochain_controle" timestamp,
    "compteur_prochain_controle" int4,
    "observations" varchar(4000),
    "email" varchar(255),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_tacl")
);
CREATE TABLE "public"."roletiers_alertecontrole" (
    "code_tac" int4 NOT NULL,
    "code_mco" int4 NOT NULL,
    "code_role" int4,
    "code_tiers_observateur" int4,
    "nbjouranticipationalerte" int4 NOT NULL,
    "compteuranticipationalerte" int4 NOT NULL,
    "nbjourrappelalerte" int4,
    "compteurrappelalerte" int4,
    "factif" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_tac")
);
CREATE TABLE "public"."contratassuranceexercice" (
    "code_ctass_ex" int4 NOT NULL,
    "code_ctass" int4 NOT NULL,
    "exercice" int4 NOT NULL,
    "montant_prime" numeric(21,6) NOT NULL,
    "valeur_point" numeric(21,6),
    "observations" varchar(4000),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_ctass_ex")
);
CREATE TABLE "public"."contratassurance_patrimoine" (
    "code_ctass_pa" int4 NOT NULL,
    "code_pa" int4 NOT NULL,
    "code_ctass_ex" int4 NOT NULL,
    "bonus" numeric(21,6),
    "risque" varchar(10),
    "montant_prime_ttc" numeric(21,6),
    "nbre_point" int4 NOT NULL,
    "date_debut_assurance" timestamp NOT NULL,
    "date_fin_assurance" timestamp NOT NULL,
    "souscription" varchar(20),
    "observations" varchar(4000),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_ctass_pa")
);
CREATE TABLE "public"."contratassurance_franchise" (
    "code_ctass_franchise" int4 NOT NULL,
    "code_ctass" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "montant_ttc" numeric(21,6) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_ctass_franchise")
);
CREATE TABLE "public"."contratassurance" (
    "code_ctass" int4 NOT NULL,
    "numero_contrat" varchar(20) NOT NULL,
    "numero_risque" varchar(10),
    "code_tiers_assureur" int4 NOT NULL,
    "code_tiers_assure" int4 NOT NULL,
    "code_tiers_gestionnaire" int4,
    "date_contrat" timestamp NOT NULL,
    "date_echeance" timestamp NOT NULL,
    "observations" varchar(4000),
    "objet" varchar(255),
    "masq_type_contrat" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_ctass")
);
CREATE TABLE "public"."mc14_requete" (
    "code_rqt" int4 NOT NULL,
    "code_tiers_collectivite" int4 NOT NULL,
    "identifiant" varchar(50) NOT NULL,
    "titre" text NOT NULL,
    "description" varchar(4000) NOT NULL,
    "code_theme" int4 NOT NULL,
    "code_src" int4 NOT NULL,
    "producteur" varchar(140) NOT NULL,
    "producteur_siret" varchar(14) NOT NULL,
    "couverture_spaciale" varchar(140) NOT NULL,
    "couv_spat_maille" int4 NOT NULL,
    "couverture_temporelle_debut" timestamp,
    "couv_temp_fin" timestamp NOT NULL,
    "fmaj_auto_date_fin" bool NOT NULL,
    "date_premiere_publication" timestamp NOT NULL,
    "date_maj" timestamp NOT NULL,
    "freq_maj" int4 NOT NULL,
    "mot_cles" text NOT NULL,
    "code_licence" int4 NOT NULL,
    "format_sortie" varchar(50) NOT NULL,
    "url" varchar(200) NOT NULL,
    "nombre_ressources" int4 NOT NULL,
    "code_periodicite" int4 NOT NULL,
    "heure_export" int4 NOT NULL,
    "requete_export" varchar(100) NOT NULL,
    "fichier_export" varchar(100) NOT NULL,
    "chemin_export" varchar(100) NOT NULL,
    "fsansentete" bool NOT NULL,
    "repertoire_log" varchar(100),
    "fgenerer_fpj" bool NOT NULL,
    "fenvoyererreurparmail" bool NOT NULL,
    "mails_erreur" varchar(255),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_rqt")
);
CREATE TABLE "public"."mc14_source" (
    "code_src" int4 NOT NULL,
    "libelle" varchar(100),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_src")
);
CREATE TABLE "public"."mc14_thematique" (
    "code_theme" int4 NOT NULL,
    "libelle" varchar(100),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_theme")
);
CREATE TABLE "public"."mc13_boninventaireligne" (
    "code_bil" int4 NOT NULL,
    "code_bin" int4 NOT NULL,
    "code_article" int4 NOT NULL,
    "numero_patrimoine" text,
    "code_pa_orig" int4 NOT NULL,
    "code_pa_dest" int4,
    "quantite" numeric(21,6) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_bil")
);
CREATE TABLE "public"."mc13_boninventaire" (
    "code_bin" int4 NOT NULL,
    "code_etat_inventaire" int2 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_bin")
);
CREATE TABLE "public"."utilisateur_alertelot" (
    "code_ual" int4 NOT NULL,
    "code_article_modele" int4 NOT NULL,
    "nbjouranticipationalerte" int4 NOT NULL,
    "factif" bool NOT NULL,
    "code_user" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_ual")
);
CREATE TABLE "public"."utilisateur_alertestockmini" (
    "code_uas" int4 NOT NULL,
    "code_magasin" int4 NOT NULL,
    "code_domaine" int4 NOT NULL,
    "code_user" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_uas")
);
CREATE TABLE "public"."article_fabriquant" (
    "code_afab" int4 NOT NULL,
    "code_tiers_fabriquant" int4 NOT NULL,
    "code_article" int4 NOT NULL,
    "reference_fabriquant" varchar(20) NOT NULL,
    "reference_fabriquant_conseille" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_afab")
);
CREATE TABLE "public"."articlelot" (
    "code_lot" int4 NOT NULL,
    "code_am" int4 NOT NULL,
    "numero_lot" text,
    "date_peremption" timestamp,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_lot")
);
CREATE TABLE "public"."bon_de_sortie_article" (
    "code_bon_sa" int4 NOT NULL,
    "code_bon_de_sortie" int4 NOT NULL,
    "code_dfo_ligne" int4,
    "quantite_sortie" numeric(21,6) NOT NULL,
    "quantite_reintegree" numeric(21,6) NOT NULL,
    "code_article" int4 NOT NULL,
    "code_pa_hom" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_bon_sa")
);
CREATE TABLE "public"."demande_fourniture_ligne" (
    "code_dfo_ligne" int4 NOT NULL,
    "code_dfo" int4 NOT NULL,
    "code_type_dde" int2 NOT NULL,
    "code_article" int4,
    "designation" varchar(255),
    "qte_dde" numeric(21,6) NOT NULL,
    "qte_accepte" numeric(21,6) NOT NULL,
    "prix_de_vente_unitaire_ht" numeric(21,6) NOT NULL,
    "taux_de_tva" numeric(21,6) NOT NULL,
    "remise" numeric(21,6) NOT NULL,
    "code_magasin_reservation" int4,
    "code_am" int4,
    "code_pa_hom" int4,
    "commentaire" varchar(255),
    "code_am_demandeur" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_dfo_ligne")
);
CREATE TABLE "public"."livraison_ligne" (
    "code_liv_ligne" int4 NOT NULL,
    "code_liv" int4 NOT NULL,
    "code_vent_ligne" int4 NOT NULL,
    "code_cde_ligne" int4 NOT NULL,
    "code_dfo_ligne" int4,
    "qte_livree" numeric(21,6) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_liv_ligne")
);
CREATE TABLE "public"."livraison_commande" (
    "code_liv" int4 NOT NULL,
    "date_de_livraison" timestamp NOT NULL,
    "numero_de_bl" varchar(30),
    "code_tiers_demandeur" int4,
    "code_cde" int4 NOT NULL,
    "auteur" text,
    "retirant" text,
    "observations" text,
    "date_servfait" timestamp,
    "code_etat_servfait" int2 NOT NULL,
    "numero_de_livraison" varchar(50) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_liv")
);
CREATE TABLE "public"."commande_ligne" (
    "code_cde_ligne" int4 NOT NULL,
    "code_article" int4,
    "designation" text,
    "reference_fournisseur" text,
    "coefficient_de_conversion" numeric(21,6) NOT NULL,
    "code_cde" int4 NOT NULL,
    "code_nomenclature" int4,
    "prix_ht" numeric(21,6) NOT NULL,
    "taux_de_tva" numeric(21,6) NOT NULL,
    "remise" numeric(21,6) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_cde_ligne")
);
CREATE TABLE "public"."nomenclature" (
    "code_nomenclature" int4 NOT NULL,
    "numero_nomenclature" text,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_nomenclature")
);
CREATE TABLE "public"."commande_ventil_ligne" (
    "code_vent_ligne" int4 NOT NULL,
    "code_cde_ligne" int4 NOT NULL,
    "code_dfo_ligne" int4,
    "code_bon_de_travaux" int4,
    "code_intervention" int4,
    "code_or" int4,
    "code_tache" int4,
    "code_pa" int4,
    "code_tiers_demandeur" int4,
    "qte_cde" numeric(21,6) NOT NULL,
    "code_budget_reel" int4,
    "code_budget_ordre" int4,
    "code_magasin" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_vent_ligne")
);
CREATE TABLE "public"."budget" (
    "code_budget" int4 NOT NULL,
    "credits_engages" numeric(21,6) NOT NULL,
    "imputation" varchar(20),
    "exercice" varchar(4) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    "code_nature_de_budget" int2 NOT NULL,
    PRIMARY KEY ("code_budget")
);
CREATE TABLE "public"."bon_de_transfert_article" (
    "code_bta" int4 NOT NULL,
    "code_bon_de_transfert" int4 NOT NULL,
    "quantite_transferee" numeric(21,6) NOT NULL,
    "code_article" int4 NOT NULL,
    "code_pa_hom" int4,
    "code_dfo_ligne" int4,
    "code_am_destination" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_bta")
);
CREATE TABLE "public"."bon_de_transfert" (
    "code_bon_de_transfert" int4 NOT NULL,
    "numero_de_bon_de_transfert" text,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_bon_de_transfert")
);
CREATE TABLE "public"."bordereaulivlignedecommande" (
    "code_blc" int4 NOT NULL,
    "code_liv_ligne" int4 NOT NULL,
    "code_bl" int4 NOT NULL,
    "numero_colis" varchar(50),
    "qte_livree" numeric(21,6) NOT NULL,
    "code_etat_livraison" int2,
    "code_rcolis" int4,
    "code_signature" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_blc")
);
CREATE TABLE "public"."bordereaulivraison" (
    "code_bl" int4 NOT NULL,
    "code_etat_livraison" int2,
    "code_tiers_gestionnaire" int4,
    "code_tournee" int4,
    "date_tournee_prevue" timestamp,
    "date_bon" timestamp,
    "date_reelle_livraison" timestamp,
    "code_etat_travaux" int2 NOT NULL,
    "code_magasinier" int4,
    "code_magasin_origine" int4,
    "code_livreur" int4,
    "numero_bl" varchar(20),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_bl")
);
CREATE TABLE "public"."bordereaulivlignesortie" (
    "code_bls" int4 NOT NULL,
    "code_bon_sa" int4 NOT NULL,
    "code_bld" int4,
    "code_bl" int4 NOT NULL,
    "numero_colis" varchar(50),
    "qte_livree" numeric(21,6) NOT NULL,
    "code_etat_livraison" int2,
    "code_rcolis" int4,
    "code_signature" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_bls")
);
CREATE TABLE "public"."bordereaulivlignededemande" (
    "code_bld" int4 NOT NULL,
    "code_bl" int4 NOT NULL,
    "code_dfo_ligne" int4 NOT NULL,
    "numero_colis" varchar(50),
    "qte_a_preparer" numeric(21,6) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_bld")
);
CREATE TABLE "public"."referentiel_colis" (
    "code_rcolis" int4 NOT NULL,
    "numero_rcolis" varchar(20) NOT NULL,
    "libelle" varchar(50),
    "code_type_colis" int4 NOT NULL,
    "observations" varchar(4000),
    "factif" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_rcolis")
);
CREATE TABLE "public"."referentiel_type_colis" (
    "code_type_colis" int4 NOT NULL,
    "libelle" varchar(20) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_type_colis")
);
CREATE TABLE "public"."bordereaulivlignetransfert" (
    "code_blt" int4 NOT NULL,
    "code_bta" int4 NOT NULL,
    "code_bl" int4 NOT NULL,
    "numero_colis" varchar(50),
    "qte_livree" numeric(21,6) NOT NULL,
    "code_etat_livraison" int2,
    "code_rcolis" int4,
    "code_signature" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_blt")
);
CREATE TABLE "public"."bordereaulivligneretour" (
    "code_blr" int4 NOT NULL,
    "code_bl" int4 NOT NULL,
    "numero_colis" varchar(50),
    "code_rcolis" int4,
    "qte_retournee" numeric(21,6) NOT NULL,
    "code_dfo_ligne" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_blr")
);
CREATE TABLE "public"."signature" (
    "code_signature" int4 NOT NULL,
    "signature" bytea NOT NULL,
    "date_signature" timestamp NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_signature")
);
CREATE TABLE "public"."cause_rebut" (
    "code_cr" int4 NOT NULL,
    "libelle" text,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_cr")
);
CREATE TABLE "public"."ff_consommation_type" (
    "code_ct" int4 NOT NULL,
    "code_tn" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "unite_consommation" varchar(10) NOT NULL,
    "unite_index" varchar(50),
    "freleve_autorise" bool NOT NULL,
    "valide" bool NOT NULL,
    "ordre" int2 NOT NULL,
    "libelle_fichier" varchar(100),
    "coeff_conversion" numeric(21,6) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_ct")
);
CREATE TABLE "public"."ff_tarification_nature" (
    "code_tn" int4 NOT NULL,
    "code_cv_type_tarification" int4 NOT NULL,
    "code_cv_version_tarification" int4,
    "code_nature_modele" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "valide" bool NOT NULL,
    "libelle_fichier" varchar(100),
    "taux_tva" numeric(21,6) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_tn")
);
CREATE TABLE "public"."ff_releve" (
    "code_releve" int4 NOT NULL,
    "code_pa_pdc" int4 NOT NULL,
    "date_releve" timestamp NOT NULL,
    "contact" varchar(50),
    "observations" varchar(4000),
    "date_import" timestamp,
    "insize_ts" timestamp,
    "numero_unique" varchar(50),
    "code_format_fichier" int4,
    "critere_1" varchar(50),
    "critere_2" varchar(50),
    "critere_3" varchar(50),
    "numero_releve" text NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_releve")
);
CREATE TABLE "public"."ff_ventil_conso" (
    "code_vc" int4 NOT NULL,
    "code_facture" int4,
    "code_releve" int4,
    "code_ct" int4,
    "libelle_type_conso" varchar(50) NOT NULL,
    "ordre_conso" int2 NOT NULL,
    "prix_unitaire_ht" numeric(21,6),
    "nombre_unites" numeric(21,6) NOT NULL,
    "nombre_unites_index" numeric(21,6) NOT NULL,
    "index_debut" numeric(21,6) NOT NULL,
    "index_fin" numeric(21,6) NOT NULL,
    "puissance_souscrite" numeric(21,6) NOT NULL,
    "puissance_atteinte" numeric(21,6) NOT NULL,
    "depassement" numeric(21,6) NOT NULL,
    "coefficient" numeric(21,6) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_vc")
);
CREATE TABLE "public"."utilisateur_alertecontrat" (
    "code_uacontrat" int4 NOT NULL,
    "nbjoursfincontrat" int4,
    "nbjoursdenonciation" int4,
    "nbjoursrenouvellement" int4,
    "code_user" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_uacontrat")
);
CREATE TABLE "public"."mc3_contrat" (
    "code_contrat" int4 NOT NULL,
    "objet_contrat" varchar(100) NOT NULL,
    "description_contrat" varchar(4000) NOT NULL,
    "date_debut_contrat" timestamp NOT NULL,
    "date_fin_contrat" timestamp NOT NULL,
    "delai_denonciation" int4 NOT NULL,
    "date_renouvellement_contrat" timestamp,
    "date_resiliation_contrat" timestamp,
    "code_etat_travaux" int2 NOT NULL,
    "code_tiers_gestionnaire" int4,
    "code_naturecontrat" int4,
    "numero_contrat" varchar(30) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_contrat")
);
CREATE TABLE "public"."mc3_naturedecontrat" (
    "code_naturecontrat" int4 NOT NULL,
    "libelle_naturecontrat" varchar(50) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_naturecontrat")
);
CREATE TABLE "public"."actions" (
    "code_action" int4 NOT NULL,
    "code_fonction" int4 NOT NULL,
    "code_type_action" int2 NOT NULL,
    "valeur1" bool NOT NULL,
    "valeur2" bool NOT NULL,
    "valeur3" bool NOT NULL,
    PRIMARY KEY ("code_action")
);
CREATE TABLE "public"."utilisateur_alertepersonnel" (
    "code_uap" int4 NOT NULL,
    "libelle" text NOT NULL,
    "date_dernier_controle" timestamp,
    "date_prochain_controle" timestamp,
    "code_periodicite" int4 NOT NULL,
    "nbjouranticipationalerte" int4 NOT NULL,
    "factif" bool NOT NULL,
    "code_user" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_uap")
);
CREATE TABLE "public"."application_information" (
    "code_ai" int4 NOT NULL,
    "code_application" int4 NOT NULL,
    "nom_domaine" varchar(64),
    "nom_machine" varchar(50),
    "version_application" varchar(20),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_ai")
);
CREATE TABLE "public"."awa_applicationsetting_formsetting" (
    "application_setting_id" int4 NOT NULL,
    "function_id" int4 NOT NULL,
    "form_setting_id" int4 NOT NULL,
    "form_id" int4 NOT NULL,
    "form_setting_type" int4 NOT NULL,
    "value_unchecked" int2,
    "invert_value" bool NOT NULL,
    PRIMARY KEY ("application_setting_id", "function_id")
);
CREATE TABLE "public"."application_configuration" (
    "code_parametre" int4 NOT NULL,
    "valeur_text" varchar(1000),
    "valeur_bool" bool,
    "valeur_int" int4,
    "valeur_real" numeric(21,6),
    "commentaire" varchar(100),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_parametre")
);
CREATE TABLE "public"."configurationitf" (
    "code_ci" int4 NOT NULL,
    "numero" varchar(1000),
    "libelle" text,
    "code_interface" text,
    "factif" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_ci")
);
CREATE TABLE "public"."configurationitf_param" (
    "code_ci" int4 NOT NULL,
    "code_parametre" int4 NOT NULL,
    "valeur_text" varchar(1000),
    "valeur_bool" bool,
    "valeur_int" int4,
    "valeur_real" numeric(21,6),
    "commentaire" varchar(100),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_ci", "code_parametre")
);
CREATE TABLE "public"."config_journalevenement" (
    "code_cje" int4 NOT NULL,
    "actif" bool NOT NULL,
    "purge_auto" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_cje")
);
CREATE TABLE "public"."utilisateur_configuration" (
    "code_user" int4 NOT NULL,
    "code_parametre" int4 NOT NULL,
    "valeur_text" varchar(255),
    "valeur_bool" bool,
    "valeur_int" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_user", "code_parametre")
);
CREATE TABLE "public"."awa_form_setting" (
    "function_id" int4 NOT NULL,
    "form_id" int4 NOT NULL,
    "form_setting_id" int4 NOT NULL,
    "value" int2,
    "guid_value" uuid,
    "text_value" text,
    PRIMARY KEY ("function_id", "form_id", "form_setting_id")
);
CREATE TABLE "public"."groupe_action" (
    "code_groupe" int4 NOT NULL,
    "code_action" int4 NOT NULL,
    "valeur1" bool NOT NULL,
    "valeur2" bool NOT NULL,
    "valeur3" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_groupe", "code_action")
);
CREATE TABLE "public"."groupe_menu_masque" (
    "code_groupe" int4 NOT NULL,
    "code_module" int4 NOT NULL,
    "code_menu" int4 NOT NULL,
    "code_fonction" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_groupe", "code_module", "code_menu", "code_fonction")
);
CREATE TABLE "public"."historique_migrations" (
    "migrationid" varchar(150) NOT NULL,
    "productversion" varchar(32) NOT NULL,
    PRIMARY KEY ("migrationid")
);
CREATE TABLE "public"."journalevenement_ligne" (
    "code_jel" int4 NOT NULL,
    "code_je" int4 NOT NULL,
    "column_name" varchar(250),
    "oldvalue" varchar(500),
    "newvalue" varchar(500),
    PRIMARY KEY ("code_jel")
);
CREATE TABLE "public"."journalevenement" (
    "code_je" int4 NOT NULL,
    "code_user" int4 NOT NULL,
    "code_action" int4 NOT NULL,
    "target_table" varchar(250) NOT NULL,
    "command" varchar(250),
    "numero_bon" varchar(50),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_je")
);
CREATE TABLE "public"."licences_210" (
    "code_licence" int4 NOT NULL,
    "numero_de_version" varchar(20) NOT NULL,
    "cleflic" bytea,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_licence")
);
CREATE TABLE "public"."numerotation_externe" (
    "code_numerotation" int4 NOT NULL,
    "code_type_numerotation" int2 NOT NULL,
    "format_numerotation" varchar(50) NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "dernier_compteur" int4 NOT NULL,
    "derniere_annee" int2 NOT NULL,
    "dernier_mois" int2 NOT NULL,
    "compteur_initial" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_numerotation")
);
CREATE TABLE "public"."numerotation" (
    "type_numerotation" int4 NOT NULL,
    "libelle_numerotation" varchar(50),
    "dernier_numero" int4 NOT NULL,
    "annee" int4 NOT NULL,
    "mois" int4 NOT NULL,
    "prefix" varchar(3),
    "longueur_numero" int2 NOT NULL,
    "code_type_numerotation" int2 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("type_numerotation")
);
CREATE TABLE "public"."utilisateur_parametre" (
    "code_user" int4 NOT NULL,
    "code_type_parametre" int2 NOT NULL,
    "parametre" text,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_user", "code_type_parametre")
);
CREATE TABLE "public"."sequences" (
    "code_sequence" int4 NOT NULL,
    "libelle" varchar(32) NOT NULL,
    "dernier_numero" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_sequence")
);
CREATE TABLE "public"."sig_parametrage1" (
    "code_param" int4 GENERATED BY DEFAULT AS IDENTITY NOT NULL,
    "code_type_patrimoine" int4,
    "code_ed" int4,
    "code_nature_patrimoine" int4,
    "value1" varchar(100),
    "value2" varchar(100),
    "value3" varchar(100),
    "value4" varchar(100),
    "value5" varchar(100),
    "code_type_de_voie" int4,
    "niveau" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_param")
);
CREATE TABLE "public"."utilisateur_action" (
    "code_user" int4 NOT NULL,
    "code_action" int4 NOT NULL,
    "valeur1" bool NOT NULL,
    "valeur2" bool NOT NULL,
    "valeur3" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_user", "code_action")
);
CREATE TABLE "public"."utilisateuraffectationdomaine" (
    "code_domaine" int4 GENERATED BY DEFAULT AS IDENTITY NOT NULL,
    "code_user" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_domaine")
);
CREATE TABLE "public"."utilisateuraffectationfamille" (
    "code_famille" int4 GENERATED BY DEFAULT AS IDENTITY NOT NULL,
    "code_user" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_famille")
);
CREATE TABLE "public"."utilisateuraffectationlistpat" (
    "code_user" int4 NOT NULL,
    "code_lip" int4 NOT NULL,
    "code_type_liste" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_user", "code_lip")
);
CREATE TABLE "public"."utilisateuraffectationmagasin" (
    "code_magasin" int4 NOT NULL,
    "code_user" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_magasin")
);
CREATE TABLE "public"."utilisateur_affectation" (
    "code_user" int4 NOT NULL,
    "code_type_affectation" int2 NOT NULL,
    "code_entite" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_user", "code_type_affectation", "code_entite")
);
CREATE TABLE "public"."utilisateuraffectationnatact" (
    "code_nature_activite" int4 NOT NULL,
    "code_user" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_nature_activite")
);
CREATE TABLE "public"."utilisateuraffectationnatpat" (
    "code_uanp" int4 GENERATED BY DEFAULT AS IDENTITY NOT NULL,
    "code_user" int4 NOT NULL,
    "code_nature_patrimoine" int4 NOT NULL,
    "code_tiers" int4,
    "fsans_collectivite" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_uanp")
);
CREATE TABLE "public"."utilisateuraffectationtiers" (
    "code_user" int4 NOT NULL,
    "code_tiers" int4 NOT NULL,
    "code_role" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_user", "code_tiers", "code_role")
);
CREATE TABLE "public"."utilisateuraffectationtyppat" (
    "code_uatp" int4 GENERATED BY DEFAULT AS IDENTITY NOT NULL,
    "code_user" int4 NOT NULL,
    "code_type_patrimoine" int4 NOT NULL,
    "code_tiers" int4,
    "fsans_collectivite" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_uatp")
);
CREATE TABLE "public"."utilisateur_collectivite" (
    "code_tiers" int4 GENERATED BY DEFAULT AS IDENTITY NOT NULL,
    "code_user" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_tiers")
);
CREATE TABLE "public"."utilisateursconnectes" (
    "code_usercon" int4 NOT NULL,
    "nom_domaine" varchar(64) NOT NULL,
    "nom_machine" varchar(50),
    "nom_utilisateur" varchar(64) NOT NULL,
    "code_user" int4 NOT NULL,
    "date_debut" timestamp NOT NULL,
    "date_fin" timestamp,
    "date_en_vie" timestamp NOT NULL,
    "code_application" int4 NOT NULL,
    "version_application" varchar(20),
    "version_serveur_web" varchar(20),
    "constructeur" varchar(50),
    "modele" varchar(50),
    "os" varchar(50),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_usercon")
);
CREATE TABLE "public"."utilisateur_menu" (
    "code_user" int4 NOT NULL,
    "code_module" int4 NOT NULL,
    "code_menu" int4 NOT NULL,
    "code_fonction" int4 NOT NULL,
    "masque" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_user", "code_module", "code_menu", "code_fonction")
);
CREATE TABLE "public"."utilisateur_module" (
    "code_user" int4 NOT NULL,
    "code_module" int4 NOT NULL,
    "visible" bool NOT NULL,
    "ordre" int2 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_user", "code_module")
);
CREATE TABLE "public"."parametres_cpt" (
    "code_parametre" int4 NOT NULL,
    "separateurimput" text,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_parametre")
);
CREATE TABLE "public"."bons_facturation" (
    "code_bfact" int4 NOT NULL,
    "code_intervention" int4,
    "code_tache" int4,
    "code_or" int4,
    "code_dfo" int4,
    "code_section_budget" int2 NOT NULL,
    "facturer_sur_devis" bool NOT NULL,
    "cout_gestion" numeric(21,6) NOT NULL,
    "factmo" bool NOT NULL,
    "factbs" bool NOT NULL,
    "factlivbpe" bool NOT NULL,
    "factpr" bool NOT NULL,
    "facthv" bool NOT NULL,
    "factdf" bool NOT NULL,
    "factlivcde" bool NOT NULL,
    "code_etat_gestana" int2 NOT NULL,
    "code_etat_engagement" int2 NOT NULL,
    "montant_pre_engagement" numeric(21,6) NOT NULL,
    "montant_engage_ordre" numeric(21,6) NOT NULL,
    "montant_emis_ordre" numeric(21,6) NOT NULL,
    "code_etat_facturation" int2 NOT NULL,
    "montant_facturation" numeric(21,6) NOT NULL,
    "type_de_facturation" int2 NOT NULL,
    "code_etat_compta" int2 NOT NULL,
    "code_budget_ordre" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_bfact")
);
CREATE TABLE "public"."groupecaracteristique" (
    "code_gc" int4 NOT NULL,
    "code_cat" int4 NOT NULL,
    "libelle" varchar(50),
    "ordre" int2 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_gc")
);
CREATE TABLE "public"."mobile_log" (
    "code_ml" int4 NOT NULL,
    "code_etat" int4 NOT NULL,
    "code_statut" int4 NOT NULL,
    "device_id" varchar(50) NOT NULL,
    "code_user" int4 NOT NULL,
    "date_saisie" timestamp,
    "entity_id" varchar(50),
    "entity_type" int4 NOT NULL,
    "code" varchar(50),
    "libelle" varchar(4000),
    "valeur" varchar(4000),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_ml")
);
CREATE TABLE "public"."spc_codes_carburant" (
    "code_cc" int4 NOT NULL,
    "code_tiers" int4 NOT NULL,
    "code_type_carburant" int4 NOT NULL,
    "code_correspondance" int4,
    "prix_carburant_ttc" numeric(21,6) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_cc")
);
CREATE TABLE "public"."type_carburant" (
    "code_type_carburant" int4 NOT NULL,
    "libelle" varchar(50) NOT NULL,
    "code_article" int4,
    "nature_carburant" int2 NOT NULL,
    "propre" bool NOT NULL,
    "code_groupe_carburant" int4,
    "calculcompteur" bool NOT NULL,
    "inclure_prk" int4,
    "qte_co2" numeric(21,6) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_type_carburant")
);
CREATE TABLE "public"."spc_prise" (
    "code_prise" int4 NOT NULL,
    "numero_prise" varchar(40) NOT NULL,
    "code_tiers_petrolier" int4 NOT NULL,
    "date_prise" timestamp NOT NULL,
    "montant_prise_ttc" numeric(21,6) NOT NULL,
    "montant_unitaire_ttc" numeric(21,6) NOT NULL,
    "code_type_carburant" int4,
    "code_station" int4,
    "code_cuve" int4,
    "code_pa" int4,
    "code_tiers_proprietaire" int4,
    "code_tiers_service" int4,
    "code_budget_pa" int4,
    "numero_contrat" varchar(50),
    "numero_pompe" varchar(10),
    "code_type_badge" int2,
    "numero_badge_pa" varchar(20),
    "numero_badge_chauffeur" varchar(20),
    "code_tiers_agent" int4,
    "code_budget_ordre" int4,
    "facture" bool NOT NULL,
    "code_etat_facturation" int2 NOT NULL,
    "code_etat_compta" int2 NOT NULL,
    "date_etat_compta" timestamp,
    "date_facturation" timestamp,
    "numero_facture" varchar(30),
    "code_type_prise" int2 NOT NULL,
    "code_genre_prise" int2,
    "numero_format" int4,
    "observations" varchar(250),
    "calculcompteur" bool NOT NULL,
    "date_import" timestamp,
    "insize_ts" timestamp,
    "nom_fichier_import" varchar(255),
    "lig_fichier_import" int4,
    "volume" numeric(21,6) NOT NULL,
    "compteur" numeric(21,6),
    "compteur_initial" numeric(21,6),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_prise")
);
CREATE TABLE "public"."utilisateur_alertecontratloc" (
    "code_uacl" int4 NOT NULL,
    "nbjoursfinbail" int4,
    "nbjoursfinpreavis" int4,
    "nbjoursrenouvellement" int4,
    "nbjoursdatefinmaximale" int4,
    "code_user" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_uacl")
);
CREATE TABLE "public"."mc9_bail" (
    "code_bail" int4 NOT NULL,
    "objet_bail" varchar(100) NOT NULL,
    "date_debut_bail" timestamp NOT NULL,
    "date_fin_bail" timestamp NOT NULL,
    "date_fin_max_bail" timestamp,
    "renouvellement_tacite" bool NOT NULL,
    "period_renouvel" int4,
    "code_type_period_renouvel" int2,
    "code_etat_travaux" int2 NOT NULL,
    "code_type_duree_bail" int2 NOT NULL,
    "duree_bail" int4 NOT NULL,
    "code_type_duree_preavis" int2 NOT NULL,
    "duree_preavis" int4 NOT NULL,
    "date_reception_preavis" timestamp,
    "code_tiers_gestionnaire" int4,
    "numero_bail" varchar(30) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_bail")
);
CREATE TABLE "public"."utilisateur_alertemarche" (
    "code_uamarche" int4 NOT NULL,
    "nbjoursfinmarche" int4,
    "code_user" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_uamarche")
);
CREATE TABLE "public"."commande_fournisseur" (
    "code_cde" int4 NOT NULL,
    "date_de_commande" timestamp NOT NULL,
    "numero_d_os" varchar(20),
    "code_etat_commande" int2 NOT NULL,
    "code_etat_transfert" int2 NOT NULL,
    "code_etat_livraison" int2 NOT NULL,
    "commentaire_transfert" varchar(250),
    "date_de_transfert" timestamp,
    "numero_cde_compta" varchar(20),
    "numero_engagt_compta" varchar(20),
    "montant_liv_ht" numeric(21,6) NOT NULL,
    "montant_liv_ttc" numeric(21,6) NOT NULL,
    "code_tiers_fournisseur" int4,
    "remise_globale" numeric(21,6) NOT NULL,
    "date_visa_gf" timestamp,
    "signataire_gf" varchar(100),
    "code_devis" int4,
    "code_marche_ex" int4,
    "numero_de_commande" varchar(20) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_cde")
);
CREATE TABLE "public"."marche_exercice" (
    "code_marche_ex" int4 NOT NULL,
    "date_debut" timestamp NOT NULL,
    "date_fin" timestamp NOT NULL,
    "encours" bool NOT NULL,
    "code_marche" int4 NOT NULL,
    "code_tiers_fournisseur" int4 NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_marche_ex")
);
CREATE TABLE "public"."marche" (
    "code_marche" int4 NOT NULL,
    "date_debut" timestamp,
    "date_fin" timestamp,
    "date_de_notification" timestamp NOT NULL,
    "date_de_cloture" timestamp,
    "description_du_marche" varchar(4000),
    "numero_de_lot" varchar(20),
    "code_tiers_collectivite" int4 NOT NULL,
    "code_tiers_fournisseur" int4 NOT NULL,
    "code_tiers_gestionnaire" int4,
    "numero_de_marche" varchar(20),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_marche")
);
CREATE TABLE "public"."demande_devis_ligne" (
    "code_dde_devis_ligne" int4 NOT NULL,
    "code_dde_devis" int4 NOT NULL,
    "prestation" bool NOT NULL,
    "code_article" int4,
    "code_nomenclature" int4,
    "designation" text,
    "qte_devis" numeric(21,6) NOT NULL,
    "code_dfo_ligne" int4,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_dde_devis_ligne")
);
CREATE TABLE "public"."demande_devis" (
    "code_dde_devis" int4 NOT NULL,
    "code_type_devis" int2 NOT NULL,
    "date_dde" timestamp NOT NULL,
    "code_etat_dde" int2 NOT NULL,
    "code_type_ventil" int4 NOT NULL,
    "code_magasin" int4,
    "code_intervention" int4,
    "code_or" int4,
    "code_tiers_demandeur" int4,
    "code_dfo" int4,
    "code_bon_de_travaux" int4,
    "objet_dde" text,
    "description_des_travaux" text,
    "date_debut_souhaitee" timestamp,
    "duree_souhaitee" int4,
    "type_duree_souhaitee" int2 NOT NULL,
    "prix_ht_souhaite" numeric(21,6),
    "code_tiers_gestionnaire" int4,
    "auteur" text,
    "numero_dde_devis" text,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_dde_devis")
);
CREATE TABLE "public"."devis_fournisseur" (
    "code_devis" int4 NOT NULL,
    "code_dde_devis" int4 NOT NULL,
    "code_type_devis" int2 NOT NULL,
    "code_tiers_fournisseur" int4,
    "date_devis" timestamp NOT NULL,
    "date_reponse" timestamp,
    "date_decision" timestamp,
    "code_etat_devis" int2 NOT NULL,
    "objet_devis" text,
    "description_des_travaux" text,
    "commentaire_decision" text,
    "date_debut_souhaitee" timestamp,
    "date_debut_prevu" timestamp,
    "duree_souhaitee" int4,
    "type_duree_souhaitee" int2 NOT NULL,
    "duree_prevu" int4,
    "type_duree_prevu" int2,
    "prix_ht_souhaite" numeric(21,6),
    "prix_total_ht" numeric(21,6),
    "code_tiers_gestionnaire" int4,
    "auteur" text,
    "numero_devis" text,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_devis")
);
CREATE TABLE "public"."devis_ligne" (
    "code_devis_ligne" int4 NOT NULL,
    "code_devis" int4 NOT NULL,
    "code_dde_devis_ligne" int4,
    "prestation" bool NOT NULL,
    "code_article" int4,
    "reference_fournisseur" text,
    "code_nomenclature" int4,
    "designation" text,
    "prix_ht" numeric(21,6),
    "taux_de_tva" numeric(21,6),
    "remise" numeric(21,6) NOT NULL,
    "qte_devis" numeric(21,6) NOT NULL,
    "accepte" bool NOT NULL,
    "code_dfo_ligne" int4,
    "conditionnement" int4 NOT NULL,
    "unite_de_conditionnement" text,
    "delai_de_livraison" int2,
    "unite_de_commande" text,
    "coefficient_de_conversion" numeric(21,6) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_devis_ligne")
);
CREATE TABLE "public"."facturecommande_ligne" (
    "code_fact_ligne" int4 NOT NULL,
    "code_fact" int4 NOT NULL,
    "code_cde_ligne" int4,
    "code_vent_ligne" int4,
    "code_frais_ligne" int4,
    "code_vent_frais" int4,
    "qte_fact" numeric(21,6) NOT NULL,
    "remise_ligne_fact" numeric(21,6) NOT NULL,
    "remise_globale_fact" numeric(21,6) NOT NULL,
    "prix_ht_fact" numeric(21,6) NOT NULL,
    "taux_de_tva" numeric(21,6) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_fact_ligne")
);
CREATE TABLE "public"."facture_commande" (
    "code_fact" int4 NOT NULL,
    "date_facture" timestamp NOT NULL,
    "date_reception" timestamp,
    "numero_facture_fournisseur" varchar(30),
    "auteur" varchar(30),
    "code_etat_facture" int2 NOT NULL,
    "code_etat_comptable" int2 NOT NULL,
    "code_tiers_fournisseur" int4 NOT NULL,
    "montant_ttc_fact" numeric(21,6),
    "numero_mandat" text,
    "code_type_facture" int2 NOT NULL,
    "numero_facture" text,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_fact")
);
CREATE TABLE "public"."tiers_type_activite" (
    "code_tiers" int4 NOT NULL,
    "code_type_activite" int4 NOT NULL,
    PRIMARY KEY ("code_tiers", "code_type_activite")
);
CREATE TABLE "public"."patrimoine_piecejointe" (
    "code_pa" int4 NOT NULL,
    "code_pj" int4 NOT NULL,
    PRIMARY KEY ("code_pa", "code_pj")
);
CREATE TABLE "public"."taches_piecejointe" (
    "code_tache" int4 NOT NULL,
    "code_pj" int4 NOT NULL,
    PRIMARY KEY ("code_tache", "code_pj")
);
CREATE TABLE "public"."orv_piecejointe" (
    "code_or" int4 NOT NULL,
    "code_pj" int4 NOT NULL,
    PRIMARY KEY ("code_or", "code_pj")
);
CREATE TABLE "public"."demande_fourniture_piecejointe" (
    "code_dfo" int4 NOT NULL,
    "code_pj" int4 NOT NULL,
    PRIMARY KEY ("code_dfo", "code_pj")
);
CREATE TABLE "public"."intervention_piecejointe" (
    "code_intervention" int4 NOT NULL,
    "code_pj" int4 NOT NULL,
    PRIMARY KEY ("code_intervention", "code_pj")
);
CREATE TABLE "public"."bon_de_travaux_piecejointe" (
    "code_bon_de_travaux" int4 NOT NULL,
    "code_pj" int4 NOT NULL,
    PRIMARY KEY ("code_bon_de_travaux", "code_pj")
);
CREATE TABLE "public"."groupe_utilisateur" (
    "code_user" int4 NOT NULL,
    "code_groupe" int4 NOT NULL,
    PRIMARY KEY ("code_user", "code_groupe")
);
CREATE TABLE "public"."alertecontratgestionnaire" (
    "code_uacontrat" int4 NOT NULL,
    "code_tiers" int4 NOT NULL,
    PRIMARY KEY ("code_uacontrat", "code_tiers")
);
CREATE TABLE "public"."alertecontratlocgestionnaire" (
    "code_uacl" int4 NOT NULL,
    "code_tiers" int4 NOT NULL,
    PRIMARY KEY ("code_uacl", "code_tiers")
);
CREATE TABLE "public"."alertemarchegestionnaire" (
    "code_uamarche" int4 NOT NULL,
    "code_tiers" int4 NOT NULL,
    PRIMARY KEY ("code_uamarche", "code_tiers")
);
CREATE TABLE "public"."marche_piecejointe" (
    "code_marche" int4 NOT NULL,
    "code_pj" int4 NOT NULL,
    PRIMARY KEY ("code_marche", "code_pj")
);
CREATE TABLE "public"."commande_piecejointe" (
    "code_cde" int4 NOT NULL,
    "code_pj" int4 NOT NULL,
    PRIMARY KEY ("code_cde", "code_pj")
);
CREATE TABLE "public"."devis_fournisseur_piecejointe" (
    "code_devis" int4 NOT NULL,
    "code_pj" int4 NOT NULL,
    PRIMARY KEY ("code_devis", "code_pj")
);
CREATE TABLE "public"."demande_devis_piecejointe" (
    "code_dde_devis" int4 NOT NULL,
    "code_pj" int4 NOT NULL,
    PRIMARY KEY ("code_dde_devis", "code_pj")
);
CREATE TABLE "public"."tiersagent" (
    "code_tiers" int4 NOT NULL,
    "taux_horaire" numeric(21,6) NOT NULL,
    "code_qualification" int4 NOT NULL,
    "code_categorie" int4,
    "specialite" varchar(50),
    "indice" varchar(10),
    "droit_habillement" numeric(21,6) NOT NULL,
    "droit_outillage" numeric(21,6) NOT NULL,
    "droit_materiel" numeric(21,6) NOT NULL,
    "date_d_embauche" timestamp,
    "date_de_contrat" timestamp,
    "date_du_depart" timestamp,
    "motif_du_depart" varchar(100),
    "observations" varchar(4000),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_tiers")
);
CREATE TABLE "public"."tierscollectivite" (
    "code_tiers" int4 NOT NULL,
    "numero_de_siren" varchar(30),
    "numero_tresorerie" varchar(10),
    "numero_siret" varchar(30),
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_tiers")
);
CREATE TABLE "public"."tiersfournisseur" (
    "code_tiers" int4 NOT NULL,
    PRIMARY KEY ("code_tiers")
);
CREATE TABLE "public"."tiersservice" (
    "code_tiers" int4 NOT NULL,
    "taux_horaire" numeric(21,6) NOT NULL,
    "code_nature_service" int4 NOT NULL,
    "mode_de_gestion" int2 NOT NULL,
    "quota" numeric(21,6) NOT NULL,
    "type_de_quota" int2 NOT NULL,
    "droit_habillement" numeric(21,6) NOT NULL,
    "droit_outillage" numeric(21,6) NOT NULL,
    "droit_materiel" numeric(21,6) NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    PRIMARY KEY ("code_tiers")
);
CREATE TABLE "public"."patrimoineequipement" (
    "code_pa" int4 NOT NULL,
    "code_type_equipement" int4 NOT NULL,
    "code_type_de_voie" int4,
    "largeur" numeric(21,6),
    "somme_largeurs_enfants" bool NOT NULL,
    "longueur" numeric(21,6),
    "somme_longueurs_enfants" bool NOT NULL,
    "surface" numeric(21,6),
    "somme_surfaces_enfants" bool NOT NULL,
    "nombre_d_element" int2,
    "somme_nb_elements_enfants" bool NOT NULL,
    "upsize_ts" timestamp NOT NULL,
    "sum_all_eqt_type_surface" bool NOT NULL,
    "sum_all_eqt_type_qty" bool NOT NULL,
    "sum_all_eqt_type_width" bool NOT NULL,
    "sum_all_eqt_type_length" bool NOT NULL,
    "observations" varchar(4000),
    PRIMARY KEY ("code_pa")
);
CREATE TABLE "public"."patrimoinevehicule" (
    "code_pa" int4 NOT NULL,
    "futilitaire" int2 NOT NULL,
    "forv" int2 NOT NULL,
    "ftypecoutdef_utilitaire" int2 NOT NULL,
    "cout_horaire_utilitaire" numeric(21,6) NOT NULL,
    "cout_km_norm_utilitaire" numeric(21,6) NOT NULL,
    "cout_km_supp_utilitaire" numeric(21,6) NOT NULL,
    "cout_forfaitaire_utilitaire" numeric(21,6) NOT NULL,
    "compteur_derniere_intervention" int4 NOT NULL,
    "compteur_derniere_prise_carb" int4 NOT NULL,
    "compteur_derniere_utilisation" int4,
    "unite_de_calcul" int2 NOT NULL,
    PRIMARY KEY ("code_pa")
);
CREATE TABLE "public"."patrimoinearticle" (
    "code_pa" int4 NOT NULL,
    "code_article" int4 NOT NULL,
    "code_am" int4,
    "affecte" bool NOT NULL,
    "desinvesti" bool NOT NULL,
    "inventorie" bool NOT NULL,
    PRIMARY KEY ("code_pa")
);
ALTER TABLE "public"."tiers_adresse" ADD CONSTRAINT "FK_TiersAdresse_Adresse" FOREIGN KEY ("code_adresse") REFERENCES "public"."adresse" ("code_adresse") ON DELETE CASCADE;
ALTER TABLE "public"."tiers_adresse" ADD CONSTRAINT "FK_TiersAdresse_Tiers" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."tiers_adresse" ADD CONSTRAINT "FK_Tiers_Adresses" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."tiers_affectation" ADD CONSTRAINT "FK_TiersAffectation_Tiers" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."tiers_affectation" ADD CONSTRAINT "FK_TiersAffectation_TiersPere" FOREIGN KEY ("code_tiers_pere") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."tiers_affectation" ADD CONSTRAINT "FK_Tiers_Affectations" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."caracteristique" ADD CONSTRAINT "FK_Caracteristique_CategorieCaracteristique" FOREIGN KEY ("code_cat") REFERENCES "public"."categoriecaracteristique" ("code_cat") ON DELETE CASCADE;
ALTER TABLE "public"."caracteristique" ADD CONSTRAINT "FK_Caracteristique_ModeleCaracteristique" FOREIGN KEY ("code_mc") REFERENCES "public"."modelecaracteristique" ("code_mc");
ALTER TABLE "public"."tiers_caracteristique" ADD CONSTRAINT "FK_TiersValeurCaracteristique_Caracteristique" FOREIGN KEY ("code_ct") REFERENCES "public"."caracteristique" ("code_ct") ON DELETE CASCADE;
ALTER TABLE "public"."tiers_caracteristique" ADD CONSTRAINT "FK_TiersValeurCaracteristique_CaracteristiqueListe" FOREIGN KEY ("code_cv") REFERENCES "public"."caracteristiqueliste" ("code_cv");
ALTER TABLE "public"."tiers_caracteristique" ADD CONSTRAINT "FK_TiersValeurCaracteristique_Tiers" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."tiersrole_affectation" ADD CONSTRAINT "FK_TiersRole_Tiers" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."tiers" ADD CONSTRAINT "FK_Tiers_Collectivite" FOREIGN KEY ("code_tiers_collectivite") REFERENCES "public"."tierscollectivite" ("code_tiers");
ALTER TABLE "public"."tiers" ADD CONSTRAINT "FK_Tiers_NatureTiers" FOREIGN KEY ("code_nature_tiers") REFERENCES "public"."nature_tiers" ("code_nature_tiers");
ALTER TABLE "public"."tiersrole_affectation" ADD CONSTRAINT "FK_Tiers_TiersRoles" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."tiers_type_activite" ADD CONSTRAINT "FK_Service_TypesActivite_Source" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiersservice" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."tiers_type_activite" ADD CONSTRAINT "FK_Service_TypesActivite_Target" FOREIGN KEY ("code_type_activite") REFERENCES "public"."type_activite" ("code_type_activite") ON DELETE CASCADE;
ALTER TABLE "public"."magasin" ADD CONSTRAINT "FK_Magasin_Collectivite" FOREIGN KEY ("code_tiers_collectivite") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."article_magasin" ADD CONSTRAINT "FK_ArticleMagasin_Magasin" FOREIGN KEY ("code_magasin") REFERENCES "public"."magasin" ("code_magasin") ON DELETE CASCADE;
ALTER TABLE "public"."magasinlocalisation" ADD CONSTRAINT "FK_MagasinLocalisation_Magasin" FOREIGN KEY ("code_magasin") REFERENCES "public"."magasin" ("code_magasin") ON DELETE CASCADE;
ALTER TABLE "public"."article_magasin" ADD CONSTRAINT "FK_ArticleMagasin_MagasinLocalisation" FOREIGN KEY ("code_localisation") REFERENCES "public"."magasinlocalisation" ("code_localisation");
ALTER TABLE "public"."article_magasin" ADD CONSTRAINT "FK_Article_ArticleMagasins" FOREIGN KEY ("code_article") REFERENCES "public"."article" ("code_article") ON DELETE CASCADE;
ALTER TABLE "public"."article_modele" ADD CONSTRAINT "FK_ArticleModele_CategorieArticle" FOREIGN KEY ("code_ca") REFERENCES "public"."categorie_article" ("code_ca");
ALTER TABLE "public"."article_modele" ADD CONSTRAINT "FK_ArticleModele_Domaine" FOREIGN KEY ("code_domaine") REFERENCES "public"."domaine" ("code_domaine") ON DELETE CASCADE;
ALTER TABLE "public"."article_modele" ADD CONSTRAINT "FK_ArticleModele_Famille" FOREIGN KEY ("code_famille") REFERENCES "public"."famille" ("code_famille") ON DELETE CASCADE;
ALTER TABLE "public"."photos" ADD CONSTRAINT "FK_ArticleModele_Photos" FOREIGN KEY ("code_article_modele") REFERENCES "public"."article_modele" ("code_article_modele");
ALTER TABLE "public"."article_modele" ADD CONSTRAINT "FK_ArticleModele_SousFamille" FOREIGN KEY ("code_sous_famille") REFERENCES "public"."sous_famille" ("code_sous_famille");
ALTER TABLE "public"."article_modele" ADD CONSTRAINT "FK_ArticleModele_TauxDeTVA" FOREIGN KEY ("code_taux_tva") REFERENCES "public"."taux_tva" ("code_taux_tva") ON DELETE CASCADE;
ALTER TABLE "public"."article" ADD CONSTRAINT "FK_Article_ArticleModele" FOREIGN KEY ("code_article_modele") REFERENCES "public"."article_modele" ("code_article_modele") ON DELETE CASCADE;
ALTER TABLE "public"."article" ADD CONSTRAINT "FK_Article_ConditionnementArticle" FOREIGN KEY ("code_conditionnement") REFERENCES "public"."conditionnement_article" ("code_conditionnement");
ALTER TABLE "public"."article" ADD CONSTRAINT "FK_Article_Couleur" FOREIGN KEY ("code_couleur") REFERENCES "public"."couleur" ("code_couleur");
ALTER TABLE "public"."article" ADD CONSTRAINT "FK_Article_Taille" FOREIGN KEY ("code_taille") REFERENCES "public"."taille" ("code_taille");
ALTER TABLE "public"."divers_fournitures" ADD CONSTRAINT "FK_DiversFourniture_Article" FOREIGN KEY ("code_article") REFERENCES "public"."article" ("code_article");
ALTER TABLE "public"."bon_pret" ADD CONSTRAINT "FK_BonDePret_TiersGestionnaire" FOREIGN KEY ("code_tiers_gestionnaire") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."bon_de_sortie" ADD CONSTRAINT "FK_BonDeSortie_BonDePret" FOREIGN KEY ("code_bpr") REFERENCES "public"."bon_pret" ("code_bpr");
ALTER TABLE "public"."bon_de_sortie" ADD CONSTRAINT "FK_BonDeSortie_BonDeTravaux" FOREIGN KEY ("code_bon_de_travaux") REFERENCES "public"."bon_de_travaux" ("code_bon_de_travaux");
ALTER TABLE "public"."demande_fourniture" ADD CONSTRAINT "FK_DemandeFourniture_BonDeTravaux" FOREIGN KEY ("code_bon_de_travaux") REFERENCES "public"."bon_de_travaux" ("code_bon_de_travaux");
ALTER TABLE "public"."demande_fourniture" ADD CONSTRAINT "FK_DemandeFourniture_Magasin" FOREIGN KEY ("code_magasin_demandeur") REFERENCES "public"."magasin" ("code_magasin");
ALTER TABLE "public"."divers_fournitures" ADD CONSTRAINT "FK_OrdreDeReparation_DiversFournitures" FOREIGN KEY ("code_or") REFERENCES "public"."orv" ("code_or");
ALTER TABLE "public"."heure_agent" ADD CONSTRAINT "FK_HeureAgent_Agent" FOREIGN KEY ("code_tiers_agent") REFERENCES "public"."tiersagent" ("code_tiers");
ALTER TABLE "public"."heure_agent" ADD CONSTRAINT "FK_HeureAgent_BonDeTravaux" FOREIGN KEY ("code_bon_de_travaux") REFERENCES "public"."bon_de_travaux" ("code_bon_de_travaux");
ALTER TABLE "public"."heure_agent" ADD CONSTRAINT "FK_HeureAgent_HeureSupplementaire" FOREIGN KEY ("code_heure_supp") REFERENCES "public"."taux_heure_supp" ("code_heure_supp");
ALTER TABLE "public"."heure_agent" ADD CONSTRAINT "FK_HeureAgent_OrdreDeReparation" FOREIGN KEY ("code_or") REFERENCES "public"."orv" ("code_or");
ALTER TABLE "public"."heure_agent" ADD CONSTRAINT "FK_HeureAgent_Service" FOREIGN KEY ("code_tiers_service") REFERENCES "public"."tiersservice" ("code_tiers");
ALTER TABLE "public"."divers_fournitures" ADD CONSTRAINT "FK_Tache_DiversFournitures" FOREIGN KEY ("code_tache") REFERENCES "public"."taches" ("code_tache");
ALTER TABLE "public"."etat_controle" ADD CONSTRAINT "FK_CategorieEtatControle_Etats" FOREIGN KEY ("code_cec") REFERENCES "public"."categorieetatcontrole" ("code_cec") ON DELETE CASCADE;
ALTER TABLE "public"."modelecontrole" ADD CONSTRAINT "FK_ModeleControle_CategorieEtats" FOREIGN KEY ("code_cec") REFERENCES "public"."categorieetatcontrole" ("code_cec") ON DELETE CASCADE;
ALTER TABLE "public"."modelcontrolcolumnmsg" ADD CONSTRAINT "FK_ModeleControle_ColonnesMsg" FOREIGN KEY ("code_mco") REFERENCES "public"."modelecontrole" ("code_mco") ON DELETE CASCADE;
ALTER TABLE "public"."modelecontrole" ADD CONSTRAINT "FK_ModeleControle_NatureActivite" FOREIGN KEY ("code_nature_activite") REFERENCES "public"."nature_d_activite" ("code_nature_activite");
ALTER TABLE "public"."modelecontroleverif" ADD CONSTRAINT "FK_PointAVerifier_CategorieEtats" FOREIGN KEY ("code_cec") REFERENCES "public"."categorieetatcontrole" ("code_cec") ON DELETE CASCADE;
ALTER TABLE "public"."modelecontroleverif" ADD CONSTRAINT "FK_ModeleControle_PointsAVerifier" FOREIGN KEY ("code_mco") REFERENCES "public"."modelecontrole" ("code_mco") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoinecontrole_affectation" ADD CONSTRAINT "FK_Controle_ModeleControle" FOREIGN KEY ("code_mco") REFERENCES "public"."modelecontrole" ("code_mco") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoine_affectation" ADD CONSTRAINT "FK_PatrimoineAffectation_Agent" FOREIGN KEY ("code_tiers_agent") REFERENCES "public"."tiersagent" ("code_tiers");
ALTER TABLE "public"."patrimoine_affectation" ADD CONSTRAINT "FK_PatrimoineAffectation_EquipementParent" FOREIGN KEY ("code_pa_equipement") REFERENCES "public"."patrimoine" ("code_pa");
ALTER TABLE "public"."patrimoine_affectation" ADD CONSTRAINT "FK_PatrimoineAffectation_Patrimoine" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoine_affectation" ADD CONSTRAINT "FK_PatrimoineAffectation_PatrimoinePere" FOREIGN KEY ("code_pa_pere") REFERENCES "public"."patrimoine" ("code_pa");
ALTER TABLE "public"."patrimoine_affectation" ADD CONSTRAINT "FK_PatrimoineAffectation_Tiers" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."bons_roletiers" ADD CONSTRAINT "FK_BonsRoleTiers_Tiers" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."bons_roletiers" ADD CONSTRAINT "FK_Patrimoine_BonsRoleTiers" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa");
ALTER TABLE "public"."nature_patrimoine" ADD CONSTRAINT "FK_NaturePatrimoine_NaturePatrimoinePere" FOREIGN KEY ("code_nature_patrimoine_pere") REFERENCES "public"."nature_patrimoine" ("code_nature_patrimoine");
ALTER TABLE "public"."patrimoine" ADD CONSTRAINT "FK_Patrimoine_NaturePatrimoine" FOREIGN KEY ("code_nature_patrimoine") REFERENCES "public"."nature_patrimoine" ("code_nature_patrimoine");
ALTER TABLE "public"."photos" ADD CONSTRAINT "FK_Patrimoine_Photos" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa");
ALTER TABLE "public"."patrimoine_piecejointe" ADD CONSTRAINT "FK_Patrimoine_PiecesJointes_Source" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoine_piecejointe" ADD CONSTRAINT "FK_Patrimoine_PiecesJointes_Target" FOREIGN KEY ("code_pj") REFERENCES "public"."pieces_jointes" ("code_pj") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoineequipement_caract" ADD CONSTRAINT "FK_EquipementValeurCaracteristique_Caracteristique" FOREIGN KEY ("code_ct") REFERENCES "public"."caracteristique" ("code_ct") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoineequipement_caract" ADD CONSTRAINT "FK_EquipementValeurCaracteristique_CaracteristiqueListe" FOREIGN KEY ("code_cv") REFERENCES "public"."caracteristiqueliste" ("code_cv");
ALTER TABLE "public"."releveequipementcaract" ADD FOREIGN KEY ("code_paeq_ct") REFERENCES "public"."patrimoineequipement_caract" ("code_paeq_ct") ON DELETE CASCADE;
ALTER TABLE "public"."valeurcaracteristiquereleve" ADD CONSTRAINT "FK_ValeurCaracteristiqueReleve_CaracteristiqueListe" FOREIGN KEY ("code_cv") REFERENCES "public"."caracteristiqueliste" ("code_cv");
ALTER TABLE "public"."patrimoine_caracteristique" ADD FOREIGN KEY ("code_ct") REFERENCES "public"."caracteristique" ("code_ct") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoine_caracteristique" ADD FOREIGN KEY ("code_cv") REFERENCES "public"."caracteristiqueliste" ("code_cv");
ALTER TABLE "public"."releveelementcaract" ADD FOREIGN KEY ("code_pa_ct") REFERENCES "public"."patrimoine_caracteristique" ("code_pa_ct") ON DELETE CASCADE;
ALTER TABLE "public"."releveelementcaract" ADD FOREIGN KEY ("code_creleve") REFERENCES "public"."valeurcaracteristiquereleve" ("code_creleve") ON DELETE CASCADE;
ALTER TABLE "public"."releveelementcaract" ADD FOREIGN KEY ("code_pa_ct") REFERENCES "public"."patrimoine_caracteristique" ("code_pa_ct") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoinecaractliste" ADD FOREIGN KEY ("code_cv") REFERENCES "public"."caracteristiqueliste" ("code_cv") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoinecaractliste" ADD FOREIGN KEY ("code_pa_ct") REFERENCES "public"."patrimoine_caracteristique" ("code_pa_ct") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoinecaractliste" ADD FOREIGN KEY ("code_pa_ct") REFERENCES "public"."patrimoine_caracteristique" ("code_pa_ct") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoine_caracteristique" ADD CONSTRAINT "FK_ElementDeclaratifPatrimoineValeurCaracteristique_Patrimoine" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoine_caracteristique" ADD FOREIGN KEY ("code_eda_ref") REFERENCES "public"."patrimoineelementdeclaratif" ("code_eda");
ALTER TABLE "public"."patrimoine_caracteristique" ADD CONSTRAINT "FK_ElementDeclaratifPatrimoineValeurCaracteristique_PieceJointe" FOREIGN KEY ("code_pj") REFERENCES "public"."pieces_jointes" ("code_pj");
ALTER TABLE "public"."patrimoine_caracteristique" ADD CONSTRAINT "FK_ElementDeclaratifPatrimoine_Caracteristiques" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoineelementdeclaratif" ADD CONSTRAINT "FK_PatrimoineElementDeclaratif_Patrimoine" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa") ON DELETE CASCADE;
ALTER TABLE "public"."valeurcaracteristiquereleve" ADD CONSTRAINT "FK_ValeurCaracteristiqueReleve_PatrimoineElementDeclaratif" FOREIGN KEY ("code_eda_ref") REFERENCES "public"."patrimoineelementdeclaratif" ("code_eda");
ALTER TABLE "public"."valeurcaractreleveliste" ADD CONSTRAINT "FK_ValeurCaracteristiqueListeReleve_CaracteristiqueListe" FOREIGN KEY ("code_cv") REFERENCES "public"."caracteristiqueliste" ("code_cv") ON DELETE CASCADE;
ALTER TABLE "public"."valeurcaractreleveliste" ADD CONSTRAINT "FK_ValeurCaracteristiqueListeReleve_Releve" FOREIGN KEY ("code_creleve") REFERENCES "public"."valeurcaracteristiquereleve" ("code_creleve") ON DELETE CASCADE;
ALTER TABLE "public"."valeurcaractreleveliste" ADD FOREIGN KEY ("code_creleve") REFERENCES "public"."valeurcaracteristiquereleve" ("code_creleve") ON DELETE CASCADE;
ALTER TABLE "public"."releveequipementcaract" ADD CONSTRAINT "FK_EquipementReleveCaracteristique_ValeurCaracteristiqueReleve" FOREIGN KEY ("code_creleve") REFERENCES "public"."valeurcaracteristiquereleve" ("code_creleve") ON DELETE CASCADE;
ALTER TABLE "public"."releveequipementcaract" ADD FOREIGN KEY ("code_paeq_ct") REFERENCES "public"."patrimoineequipement_caract" ("code_paeq_ct") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoineeqtcaractliste" ADD CONSTRAINT "FK_EquipementValeurCaracteristiqueListe_CaracteristiqueListe" FOREIGN KEY ("code_cv") REFERENCES "public"."caracteristiqueliste" ("code_cv") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoineeqtcaractliste" ADD FOREIGN KEY ("code_paeq_ct") REFERENCES "public"."patrimoineequipement_caract" ("code_paeq_ct") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoineeqtcaractliste" ADD FOREIGN KEY ("code_paeq_ct") REFERENCES "public"."patrimoineequipement_caract" ("code_paeq_ct") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoineequipement_caract" ADD CONSTRAINT "FK_EquipementValeurCaracteristique_Patrimoine" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoineequipement_caract" ADD CONSTRAINT "FK_EquipementValeurCaracteristique_PieceJointe" FOREIGN KEY ("code_pj") REFERENCES "public"."pieces_jointes" ("code_pj");
ALTER TABLE "public"."patrimoine_adresse" ADD CONSTRAINT "FK_PatrimoineAdresse_Adresse" FOREIGN KEY ("code_adresse") REFERENCES "public"."adresse" ("code_adresse") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoine_adresse" ADD CONSTRAINT "FK_PatrimoineAdresse_Patrimoine" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoine_adresse" ADD CONSTRAINT "FK_PatrimoineEquipement_Adresses" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa") ON DELETE CASCADE;
ALTER TABLE "public"."classification" ADD CONSTRAINT "FK_Classification_ClassificationPere" FOREIGN KEY ("code_classification_pere") REFERENCES "public"."classification" ("code_classification");
ALTER TABLE "public"."classification" ADD CONSTRAINT "FK_Classification_PremiereClassification" FOREIGN KEY ("code_premiere_classification") REFERENCES "public"."classification" ("code_classification");
ALTER TABLE "public"."patrimoine_classification" ADD CONSTRAINT "FK_PatrimoineClassification_Classification" FOREIGN KEY ("code_classification") REFERENCES "public"."classification" ("code_classification") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoine_classification" ADD CONSTRAINT "FK_PatrimoineClassification_Patrimoine" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoine_classification" ADD CONSTRAINT "FK_PatrimoineClassification_PremiereClassification" FOREIGN KEY ("code_premiere_classification") REFERENCES "public"."classification" ("code_classification");
ALTER TABLE "public"."patrimoine_classification" ADD CONSTRAINT "FK_PatrimoineEquipement_Classifications" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa") ON DELETE CASCADE;
ALTER TABLE "public"."intervention_patrimoine" ADD CONSTRAINT "FK_PatrimoineEquipement_Interventions" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoinecontrole_affectation" ADD CONSTRAINT "FK_Controle_Patrimoine" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoinecontrole_affectation" ADD CONSTRAINT "FK_Controle_Periodicite1" FOREIGN KEY ("code_periodicite1") REFERENCES "public"."periodicite" ("code_periodicite");
ALTER TABLE "public"."patrimoinecontrole_affectation" ADD CONSTRAINT "FK_Controle_Periodicite2" FOREIGN KEY ("code_periodicite2") REFERENCES "public"."periodicite" ("code_periodicite");
ALTER TABLE "public"."patrimoinecontrole_historique" ADD CONSTRAINT "FK_InterventionControle_Controle" FOREIGN KEY ("code_pco") REFERENCES "public"."patrimoinecontrole_affectation" ("code_pco") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoinecontrole_historique" ADD CONSTRAINT "FK_InterventionControle_EtatControle" FOREIGN KEY ("code_etat_controle") REFERENCES "public"."etat_controle" ("code_etat_controle");
ALTER TABLE "public"."patrimoinecontrole_historique" ADD CONSTRAINT "FK_InterventionControle_InterventionPatrimoine" FOREIGN KEY ("code_ipa") REFERENCES "public"."intervention_patrimoine" ("code_ipa") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoinecontrole_histoverif" ADD CONSTRAINT "FK_InterventionControlePointAVerifier_EtatControle" FOREIGN KEY ("code_etat_controle") REFERENCES "public"."etat_controle" ("code_etat_controle");
ALTER TABLE "public"."patrimoinecontrole_histoverif" ADD CONSTRAINT "FK_InterventionControlePointAVerifier_PointAVerifier" FOREIGN KEY ("code_mcov") REFERENCES "public"."modelecontroleverif" ("code_mcov") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoinecontrole_histoverif" ADD CONSTRAINT "FK_InterventionControle_PointsAVerifier" FOREIGN KEY ("code_coh") REFERENCES "public"."patrimoinecontrole_historique" ("code_coh") ON DELETE CASCADE;
ALTER TABLE "public"."intervention_patrimoine" ADD CONSTRAINT "FK_InterventionPatrimoine_Patrimoine" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa") ON DELETE CASCADE;
ALTER TABLE "public"."intervention_patrimoine" ADD CONSTRAINT "FK_InterventionPatrimoine_PatrimoineAffectation" FOREIGN KEY ("code_paf") REFERENCES "public"."patrimoine_affectation" ("code_paf");
ALTER TABLE "public"."intervention_patrimoine" ADD CONSTRAINT "FK_Tache_Equipements" FOREIGN KEY ("code_tache") REFERENCES "public"."taches" ("code_tache");
ALTER TABLE "public"."heure_agent" ADD CONSTRAINT "FK_Tache_HeuresAgent" FOREIGN KEY ("code_tache") REFERENCES "public"."taches" ("code_tache");
ALTER TABLE "public"."heure_vehicule" ADD CONSTRAINT "FK_HeureVehicule_BonDeTravaux" FOREIGN KEY ("code_bon_de_travaux") REFERENCES "public"."bon_de_travaux" ("code_bon_de_travaux");
ALTER TABLE "public"."heure_vehicule" ADD CONSTRAINT "FK_HeureVehicule_OrdreDeReparation" FOREIGN KEY ("code_or") REFERENCES "public"."orv" ("code_or");
ALTER TABLE "public"."heure_vehicule" ADD CONSTRAINT "FK_HeureVehicule_Tache" FOREIGN KEY ("code_tache") REFERENCES "public"."taches" ("code_tache");
ALTER TABLE "public"."heure_vehicule" ADD CONSTRAINT "FK_HeureVehicule_Vehicule" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa") ON DELETE CASCADE;
ALTER TABLE "public"."heure_vehicule" ADD CONSTRAINT "FK_Tache_HeuresVehicule" FOREIGN KEY ("code_tache") REFERENCES "public"."taches" ("code_tache");
ALTER TABLE "public"."taches" ADD CONSTRAINT "FK_Tache_NatureActivite" FOREIGN KEY ("code_nature_activite") REFERENCES "public"."nature_d_activite" ("code_nature_activite");
ALTER TABLE "public"."taches_piecejointe" ADD CONSTRAINT "FK_Tache_PiecesJointes_Source" FOREIGN KEY ("code_tache") REFERENCES "public"."taches" ("code_tache") ON DELETE CASCADE;
ALTER TABLE "public"."taches_piecejointe" ADD CONSTRAINT "FK_Tache_PiecesJointes_Target" FOREIGN KEY ("code_pj") REFERENCES "public"."pieces_jointes" ("code_pj") ON DELETE CASCADE;
ALTER TABLE "public"."taches" ADD CONSTRAINT "FK_Tache_ServiceExecutant" FOREIGN KEY ("code_tiers_executant") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."taches" ADD CONSTRAINT "FK_Tache_TypeActivite" FOREIGN KEY ("code_type_activite") REFERENCES "public"."type_activite" ("code_type_activite");
ALTER TABLE "public"."heure_agent" ADD CONSTRAINT "FK_HeureAgent_Tache" FOREIGN KEY ("code_tache") REFERENCES "public"."taches" ("code_tache");
ALTER TABLE "public"."heure_agent" ADD CONSTRAINT "FK_HeureAgent_TypeFrais" FOREIGN KEY ("code_typefrais") REFERENCES "public"."type_frais" ("code_typefrais");
ALTER TABLE "public"."heure_agent" ADD CONSTRAINT "FK_HeureAgent_TypeHeure" FOREIGN KEY ("code_type_heure") REFERENCES "public"."type_heure" ("code_type_heure");
ALTER TABLE "public"."heure_agent" ADD CONSTRAINT "FK_OrdreDeReparation_HeuresAgent" FOREIGN KEY ("code_or") REFERENCES "public"."orv" ("code_or");
ALTER TABLE "public"."heure_vehicule" ADD CONSTRAINT "FK_OrdreDeReparation_HeuresVehicule" FOREIGN KEY ("code_or") REFERENCES "public"."orv" ("code_or");
ALTER TABLE "public"."orv" ADD CONSTRAINT "FK_OrdreDeReparation_MaitreDOeuvre" FOREIGN KEY ("code_tiers_agent") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."orv" ADD CONSTRAINT "FK_OrdreDeReparation_NatureActivite" FOREIGN KEY ("code_nature_activite") REFERENCES "public"."nature_d_activite" ("code_nature_activite");
ALTER TABLE "public"."orv" ADD CONSTRAINT "FK_OrdreDeReparation_PatrimoineAffectation" FOREIGN KEY ("code_paf") REFERENCES "public"."patrimoine_affectation" ("code_paf") ON DELETE CASCADE;
ALTER TABLE "public"."orv_piecejointe" ADD CONSTRAINT "FK_OrdreDeReparation_PiecesJointes_Source" FOREIGN KEY ("code_or") REFERENCES "public"."orv" ("code_or") ON DELETE CASCADE;
ALTER TABLE "public"."orv_piecejointe" ADD CONSTRAINT "FK_OrdreDeReparation_PiecesJointes_Target" FOREIGN KEY ("code_pj") REFERENCES "public"."pieces_jointes" ("code_pj") ON DELETE CASCADE;
ALTER TABLE "public"."orv" ADD CONSTRAINT "FK_OrdreDeReparation_Priorite" FOREIGN KEY ("code_priorite") REFERENCES "public"."priorite" ("code_priorite");
ALTER TABLE "public"."orv" ADD CONSTRAINT "FK_OrdreDeReparation_ServiceExecutant" FOREIGN KEY ("code_tiers_executant") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."orv" ADD CONSTRAINT "FK_OrdreDeReparation_Vehicule" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa") ON DELETE CASCADE;
ALTER TABLE "public"."intervention_patrimoine" ADD CONSTRAINT "FK_OrdreDeReparation_Vehicules" FOREIGN KEY ("code_or") REFERENCES "public"."orv" ("code_or");
ALTER TABLE "public"."demande_fourniture" ADD CONSTRAINT "FK_DemandeFourniture_OrdreDeReparation" FOREIGN KEY ("code_or") REFERENCES "public"."orv" ("code_or");
ALTER TABLE "public"."demande_fourniture" ADD CONSTRAINT "FK_DemandeFourniture_Patrimoine" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa");
ALTER TABLE "public"."demande_fourniture" ADD CONSTRAINT "FK_DemandeFourniture_PatrimoineAffectation" FOREIGN KEY ("code_paf") REFERENCES "public"."patrimoine_affectation" ("code_paf");
ALTER TABLE "public"."demande_fourniture_piecejointe" ADD CONSTRAINT "FK_DemandeFourniture_PiecesJointes_Source" FOREIGN KEY ("code_dfo") REFERENCES "public"."demande_fourniture" ("code_dfo") ON DELETE CASCADE;
ALTER TABLE "public"."demande_fourniture_piecejointe" ADD CONSTRAINT "FK_DemandeFourniture_PiecesJointes_Target" FOREIGN KEY ("code_pj") REFERENCES "public"."pieces_jointes" ("code_pj") ON DELETE CASCADE;
ALTER TABLE "public"."demande_fourniture" ADD CONSTRAINT "FK_DemandeFourniture_Priorite" FOREIGN KEY ("code_priorite") REFERENCES "public"."priorite" ("code_priorite");
ALTER TABLE "public"."demande_fourniture" ADD CONSTRAINT "FK_DemandeFourniture_ProprietairePatrimoine" FOREIGN KEY ("code_tiers_prop_pa") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."demande_fourniture" ADD CONSTRAINT "FK_DemandeFourniture_ServiceGestionnaire" FOREIGN KEY ("code_tiers_gestionnaire") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."demande_fourniture" ADD CONSTRAINT "FK_DemandeFourniture_ServicePatrimoine" FOREIGN KEY ("code_tiers_serv_pa") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."demande_fourniture" ADD CONSTRAINT "FK_DemandeFourniture_Tache" FOREIGN KEY ("code_tache") REFERENCES "public"."taches" ("code_tache");
ALTER TABLE "public"."demande_fourniture" ADD CONSTRAINT "FK_DemandeFourniture_TiersDemandeur" FOREIGN KEY ("code_tiers_demandeur") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."bon_de_sortie" ADD CONSTRAINT "FK_BonDeSortie_DemandeDeFourniture" FOREIGN KEY ("code_dfo") REFERENCES "public"."demande_fourniture" ("code_dfo");
ALTER TABLE "public"."bon_de_sortie" ADD CONSTRAINT "FK_BonDeSortie_OrdreDeReparation" FOREIGN KEY ("code_or") REFERENCES "public"."orv" ("code_or");
ALTER TABLE "public"."bon_de_sortie" ADD CONSTRAINT "FK_BonDeSortie_Tache" FOREIGN KEY ("code_tache") REFERENCES "public"."taches" ("code_tache");
ALTER TABLE "public"."bon_de_sortie" ADD CONSTRAINT "FK_BonDeSortie_TiersDemandeur" FOREIGN KEY ("code_tiers_demandeur") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."bon_de_sortie" ADD CONSTRAINT "FK_BonDeTravaux_BonsDeSortie" FOREIGN KEY ("code_bon_de_travaux") REFERENCES "public"."bon_de_travaux" ("code_bon_de_travaux");
ALTER TABLE "public"."divers_fournitures" ADD CONSTRAINT "FK_BonDeTravaux_DiversFournitures" FOREIGN KEY ("code_bon_de_travaux") REFERENCES "public"."bon_de_travaux" ("code_bon_de_travaux");
ALTER TABLE "public"."heure_agent" ADD CONSTRAINT "FK_BonDeTravaux_HeuresAgent" FOREIGN KEY ("code_bon_de_travaux") REFERENCES "public"."bon_de_travaux" ("code_bon_de_travaux");
ALTER TABLE "public"."heure_vehicule" ADD CONSTRAINT "FK_BonDeTravaux_HeuresVehicule" FOREIGN KEY ("code_bon_de_travaux") REFERENCES "public"."bon_de_travaux" ("code_bon_de_travaux");
ALTER TABLE "public"."intervention_patrimoine" ADD CONSTRAINT "FK_Intervention_Equipements" FOREIGN KEY ("code_intervention") REFERENCES "public"."intervention" ("code_intervention");
ALTER TABLE "public"."intervention" ADD CONSTRAINT "FK_Intervention_NatureActivite" FOREIGN KEY ("code_nature_activite") REFERENCES "public"."nature_d_activite" ("code_nature_activite");
ALTER TABLE "public"."intervention_piecejointe" ADD CONSTRAINT "FK_Intervention_PiecesJointes_Source" FOREIGN KEY ("code_intervention") REFERENCES "public"."intervention" ("code_intervention") ON DELETE CASCADE;
ALTER TABLE "public"."intervention_piecejointe" ADD CONSTRAINT "FK_Intervention_PiecesJointes_Target" FOREIGN KEY ("code_pj") REFERENCES "public"."pieces_jointes" ("code_pj") ON DELETE CASCADE;
ALTER TABLE "public"."intervention" ADD CONSTRAINT "FK_Intervention_Priorite" FOREIGN KEY ("code_priorite") REFERENCES "public"."priorite" ("code_priorite");
ALTER TABLE "public"."intervention" ADD CONSTRAINT "FK_Intervention_Projet" FOREIGN KEY ("code_projet") REFERENCES "public"."projet" ("code_projet");
ALTER TABLE "public"."intervention" ADD CONSTRAINT "FK_Intervention_TiersDemandeur" FOREIGN KEY ("code_tiers_demandeur") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."intervention" ADD CONSTRAINT "FK_Intervention_TiersGestionnaire" FOREIGN KEY ("code_tiers_gestionnaire") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."bon_de_travaux" ADD CONSTRAINT "FK_BonDeTravaux_Intervention" FOREIGN KEY ("code_intervention") REFERENCES "public"."intervention" ("code_intervention") ON DELETE CASCADE;
ALTER TABLE "public"."bon_de_travaux_piecejointe" ADD CONSTRAINT "FK_BonDeTravaux_PiecesJointes_Source" FOREIGN KEY ("code_bon_de_travaux") REFERENCES "public"."bon_de_travaux" ("code_bon_de_travaux") ON DELETE CASCADE;
ALTER TABLE "public"."bon_de_travaux_piecejointe" ADD CONSTRAINT "FK_BonDeTravaux_PiecesJointes_Target" FOREIGN KEY ("code_pj") REFERENCES "public"."pieces_jointes" ("code_pj") ON DELETE CASCADE;
ALTER TABLE "public"."bon_de_travaux" ADD CONSTRAINT "FK_BonDeTravaux_Priorite" FOREIGN KEY ("code_priorite") REFERENCES "public"."priorite" ("code_priorite");
ALTER TABLE "public"."bon_de_travaux" ADD CONSTRAINT "FK_BonDeTravaux_ServiceExecutant" FOREIGN KEY ("code_tiers_executant") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."bon_de_travaux" ADD CONSTRAINT "FK_BonDeTravaux_TypeActivite" FOREIGN KEY ("code_type_activite") REFERENCES "public"."type_activite" ("code_type_activite");
ALTER TABLE "public"."divers_fournitures" ADD CONSTRAINT "FK_DiversFourniture_BonDeTravaux" FOREIGN KEY ("code_bon_de_travaux") REFERENCES "public"."bon_de_travaux" ("code_bon_de_travaux");
ALTER TABLE "public"."divers_fournitures" ADD CONSTRAINT "FK_DiversFourniture_OrdreDeReparation" FOREIGN KEY ("code_or") REFERENCES "public"."orv" ("code_or");
ALTER TABLE "public"."divers_fournitures" ADD CONSTRAINT "FK_DiversFourniture_Tache" FOREIGN KEY ("code_tache") REFERENCES "public"."taches" ("code_tache");
ALTER TABLE "public"."categoriecaract_tiers" ADD CONSTRAINT "FK_TiersCategorieCaracteristique_CategorieCaracteristique" FOREIGN KEY ("code_cat") REFERENCES "public"."categoriecaracteristique" ("code_cat") ON DELETE CASCADE;
ALTER TABLE "public"."categoriecaract_tiers" ADD CONSTRAINT "FK_TiersCategorieCaracteristique_Tiers" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."tourneetiers" ADD CONSTRAINT "FK_TourneeTiers_Tournee" FOREIGN KEY ("code_tournee") REFERENCES "public"."tournee" ("code_tournee") ON DELETE CASCADE;
ALTER TABLE "public"."utilisateur_alertecontrole" ADD CONSTRAINT "FK_AlerteControle_Controle" FOREIGN KEY ("code_pco") REFERENCES "public"."patrimoinecontrole_affectation" ("code_pco");
ALTER TABLE "public"."utilisateur_alertecontrole" ADD CONSTRAINT "FK_AlerteControle_ModeleControle" FOREIGN KEY ("code_mco") REFERENCES "public"."modelecontrole" ("code_mco");
ALTER TABLE "public"."groupe_utilisateur" ADD CONSTRAINT "FK_Utilisateur_Groupes_Source" FOREIGN KEY ("code_user") REFERENCES "public"."utilisateur" ("code_user") ON DELETE CASCADE;
ALTER TABLE "public"."groupe_utilisateur" ADD CONSTRAINT "FK_Utilisateur_Groupes_Target" FOREIGN KEY ("code_groupe") REFERENCES "public"."groupe" ("code_groupe") ON DELETE CASCADE;
ALTER TABLE "public"."utilisateur_alertecontrole" ADD CONSTRAINT "FK_AlerteControle_Utilisateur" FOREIGN KEY ("code_user") REFERENCES "public"."utilisateur" ("code_user") ON DELETE CASCADE;
ALTER TABLE "public"."alertecontroletiers" ADD CONSTRAINT "FK_AlerteControleTiers_Tiers" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."alertecontroletiers" ADD CONSTRAINT "FK_AlerteControleTiers_User" FOREIGN KEY ("code_user") REFERENCES "public"."utilisateur" ("code_user") ON DELETE CASCADE;
ALTER TABLE "public"."utilisateur_alertepermisformat" ADD CONSTRAINT "FK_AlertePermisFormation_TiersCategorieCaracteristique" FOREIGN KEY ("code_cattiers") REFERENCES "public"."categoriecaract_tiers" ("code_cattiers") ON DELETE CASCADE;
ALTER TABLE "public"."utilisateur_alertepermisformat" ADD CONSTRAINT "FK_AlertePermisFormation_Utilisateur" FOREIGN KEY ("code_user") REFERENCES "public"."utilisateur" ("code_user") ON DELETE CASCADE;
ALTER TABLE "public"."caracteristiquevaleurdefaut" ADD CONSTRAINT "FK_CaracteristiqueValeurDefaut_Caracteristique" FOREIGN KEY ("code_ct") REFERENCES "public"."caracteristique" ("code_ct") ON DELETE CASCADE;
ALTER TABLE "public"."caracteristiquevaleurdefaut" ADD CONSTRAINT "FK_CaracteristiqueValeurDefaut_CaracteristiqueListe" FOREIGN KEY ("code_cv_defaut") REFERENCES "public"."caracteristiqueliste" ("code_cv");
ALTER TABLE "public"."caracteristiquevaleurdefaut" ADD CONSTRAINT "FK_ElementDeclaratif_Caracteristiques" FOREIGN KEY ("code_ed") REFERENCES "public"."elementdeclaratif" ("code_ed") ON DELETE CASCADE;
ALTER TABLE "public"."elementdeclaratif" ADD CONSTRAINT "FK_ElementDeclaratif_Modele" FOREIGN KEY ("code_ed_modele") REFERENCES "public"."elementdeclaratif" ("code_ed");
ALTER TABLE "public"."caracteristiquevaleurdefaut" ADD CONSTRAINT "FK_ModeleElement_Caracteristiques" FOREIGN KEY ("code_ed") REFERENCES "public"."elementdeclaratif" ("code_ed") ON DELETE CASCADE;
ALTER TABLE "public"."libellepatrimoinedetail" ADD CONSTRAINT "FK_LibellePatrimoineDetail_Caracteristique" FOREIGN KEY ("code_ct") REFERENCES "public"."caracteristique" ("code_ct");
ALTER TABLE "public"."libellepatrimoinedetail" ADD CONSTRAINT "FK_LibellePatrimoine_Details" FOREIGN KEY ("code_lp") REFERENCES "public"."libellepatrimoine" ("code_lp") ON DELETE CASCADE;
ALTER TABLE "public"."libellepatrimoinedetail" ADD CONSTRAINT "FK_LibellePatrimoineDetail_LibellePatrimoine" FOREIGN KEY ("code_lp") REFERENCES "public"."libellepatrimoine" ("code_lp") ON DELETE CASCADE;
ALTER TABLE "public"."libellepatrimoinenature" ADD CONSTRAINT "FK_LibellePatrimoineNature_LibellePatrimoine" FOREIGN KEY ("code_lp") REFERENCES "public"."libellepatrimoine" ("code_lp") ON DELETE CASCADE;
ALTER TABLE "public"."listepatrimoine_ligne" ADD CONSTRAINT "FK_ListePatrimoineLigne_ListePatrimoine" FOREIGN KEY ("code_lip") REFERENCES "public"."listepatrimoines" ("id") ON DELETE CASCADE;
ALTER TABLE "public"."modelecontrole_article" ADD CONSTRAINT "FK_ModeleControleArticle_ArticleModele" FOREIGN KEY ("code_article_modele") REFERENCES "public"."article_modele" ("code_article_modele") ON DELETE CASCADE;
ALTER TABLE "public"."modelecontrole_article" ADD CONSTRAINT "FK_ModeleControleArticle_ModeleControle" FOREIGN KEY ("code_mco") REFERENCES "public"."modelecontrole" ("code_mco") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoinenotation_caract" ADD CONSTRAINT "FK_PatrimoineNotation_Caracteristiques" FOREIGN KEY ("code_pan") REFERENCES "public"."patrimoinenotation" ("code_pan") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoinenotation_nature" ADD CONSTRAINT "FK_PatrimoineNotationNature_NaturePatrimoine" FOREIGN KEY ("code_nature_patrimoine") REFERENCES "public"."nature_patrimoine" ("code_nature_patrimoine") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoinenotation_nature" ADD CONSTRAINT "FK_PatrimoineNotationNature_PatrimoineNotation" FOREIGN KEY ("code_pan") REFERENCES "public"."patrimoinenotation" ("code_pan") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoinenotation_nature" ADD CONSTRAINT "FK_PatrimoineNotation_Natures" FOREIGN KEY ("code_pan") REFERENCES "public"."patrimoinenotation" ("code_pan") ON DELETE CASCADE;
ALTER TABLE "public"."roletiers_alertecontrolelog" ADD CONSTRAINT "FK_RoleTiersAlerteControleLog_Controle" FOREIGN KEY ("code_pco") REFERENCES "public"."patrimoinecontrole_affectation" ("code_pco") ON DELETE CASCADE;
ALTER TABLE "public"."roletiers_alertecontrole" ADD CONSTRAINT "FK_RoleTiersAlerteControle_ModeleControle" FOREIGN KEY ("code_mco") REFERENCES "public"."modelecontrole" ("code_mco") ON DELETE CASCADE;
ALTER TABLE "public"."roletiers_alertecontrole" ADD CONSTRAINT "FK_RoleTiersAlerteControle_TiersObservateur" FOREIGN KEY ("code_tiers_observateur") REFERENCES "public"."tiersagent" ("code_tiers");
ALTER TABLE "public"."roletiers_alertecontrolelog" ADD CONSTRAINT "FK_RoleTiersAlerteControleLog_RoleTiersAlerteControle" FOREIGN KEY ("code_tac") REFERENCES "public"."roletiers_alertecontrole" ("code_tac") ON DELETE CASCADE;
ALTER TABLE "public"."roletiers_alertecontrolelog" ADD CONSTRAINT "FK_RoleTiersAlerteControleLog_Tiers" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."contratassurance_patrimoine" ADD CONSTRAINT "FK_ContratAssurancePatrimoine_Patrimoine" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa") ON DELETE CASCADE;
ALTER TABLE "public"."contratassurance_patrimoine" ADD CONSTRAINT "FK_ContratAssuranceExercice_AssurancePatrimoine" FOREIGN KEY ("code_ctass_ex") REFERENCES "public"."contratassuranceexercice" ("code_ctass_ex") ON DELETE CASCADE;
ALTER TABLE "public"."contratassuranceexercice" ADD CONSTRAINT "FK_ContratAssurance_Exercice" FOREIGN KEY ("code_ctass") REFERENCES "public"."contratassurance" ("code_ctass") ON DELETE CASCADE;
ALTER TABLE "public"."contratassurance_franchise" ADD CONSTRAINT "FK_ContratAssurance_Franchise" FOREIGN KEY ("code_ctass") REFERENCES "public"."contratassurance" ("code_ctass") ON DELETE CASCADE;
ALTER TABLE "public"."contratassurance" ADD CONSTRAINT "FK_ContratAssurance_TiersAssure" FOREIGN KEY ("code_tiers_assure") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."contratassurance" ADD CONSTRAINT "FK_ContratAssurance_TiersAssureur" FOREIGN KEY ("code_tiers_assureur") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."contratassurance" ADD CONSTRAINT "FK_ContratAssurance_TiersGestionnaire" FOREIGN KEY ("code_tiers_gestionnaire") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."mc14_requete" ADD CONSTRAINT "FK_Requete_Periodicite" FOREIGN KEY ("code_periodicite") REFERENCES "public"."periodicite" ("code_periodicite") ON DELETE CASCADE;
ALTER TABLE "public"."mc14_requete" ADD CONSTRAINT "FK_Requete_Source" FOREIGN KEY ("code_src") REFERENCES "public"."mc14_source" ("code_src") ON DELETE CASCADE;
ALTER TABLE "public"."mc14_requete" ADD CONSTRAINT "FK_Requete_Thematique" FOREIGN KEY ("code_theme") REFERENCES "public"."mc14_thematique" ("code_theme") ON DELETE CASCADE;
ALTER TABLE "public"."mc14_requete" ADD CONSTRAINT "FK_Requete_Tiers" FOREIGN KEY ("code_tiers_collectivite") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."mc13_boninventaireligne" ADD CONSTRAINT "FK_BonInventaireLigne_BonInventaire" FOREIGN KEY ("code_bin") REFERENCES "public"."mc13_boninventaire" ("code_bin") ON DELETE CASCADE;
ALTER TABLE "public"."mc13_boninventaireligne" ADD CONSTRAINT "FK_BonInventaireLigne_PatrimoineOrigine" FOREIGN KEY ("code_pa_orig") REFERENCES "public"."patrimoine" ("code_pa") ON DELETE CASCADE;
ALTER TABLE "public"."utilisateur_alertelot" ADD CONSTRAINT "FK_AlerteLot_ArticleModele" FOREIGN KEY ("code_article_modele") REFERENCES "public"."article_modele" ("code_article_modele") ON DELETE CASCADE;
ALTER TABLE "public"."utilisateur_alertelot" ADD CONSTRAINT "FK_AlerteLot_Utilisateur" FOREIGN KEY ("code_user") REFERENCES "public"."utilisateur" ("code_user") ON DELETE CASCADE;
ALTER TABLE "public"."utilisateur_alertestockmini" ADD CONSTRAINT "FK_AlerteStockMini_Utilisateur" FOREIGN KEY ("code_user") REFERENCES "public"."utilisateur" ("code_user") ON DELETE CASCADE;
ALTER TABLE "public"."article_fabriquant" ADD CONSTRAINT "FK_ArticleFabriquant_Article" FOREIGN KEY ("code_article") REFERENCES "public"."article" ("code_article") ON DELETE CASCADE;
ALTER TABLE "public"."article_fabriquant" ADD CONSTRAINT "FK_ArticleFabriquant_TiersFabriquant" FOREIGN KEY ("code_tiers_fabriquant") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."articlelot" ADD CONSTRAINT "FK_ArticleLot_ArticleMagasin" FOREIGN KEY ("code_am") REFERENCES "public"."article_magasin" ("code_am") ON DELETE CASCADE;
ALTER TABLE "public"."bon_de_sortie_article" ADD CONSTRAINT "FK_BonDeSortieArticle_Article" FOREIGN KEY ("code_article") REFERENCES "public"."article" ("code_article") ON DELETE CASCADE;
ALTER TABLE "public"."bon_de_sortie_article" ADD CONSTRAINT "FK_BonDeSortieArticle_BonDeSortie" FOREIGN KEY ("code_bon_de_sortie") REFERENCES "public"."bon_de_sortie" ("code_bon_de_sortie") ON DELETE CASCADE;
ALTER TABLE "public"."demande_fourniture_ligne" ADD CONSTRAINT "FK_DemandeFournitureLigne_Article" FOREIGN KEY ("code_article") REFERENCES "public"."article" ("code_article");
ALTER TABLE "public"."demande_fourniture_ligne" ADD CONSTRAINT "FK_DemandeFournitureLigne_ArticleMagasin" FOREIGN KEY ("code_am") REFERENCES "public"."article_magasin" ("code_am");
ALTER TABLE "public"."demande_fourniture_ligne" ADD CONSTRAINT "FK_DemandeFournitureLigne_ArticleMagasinDemandeur" FOREIGN KEY ("code_am_demandeur") REFERENCES "public"."article_magasin" ("code_am");
ALTER TABLE "public"."bon_de_sortie_article" ADD CONSTRAINT "FK_DemandeFournitureLigne_BonDeSortieArticles" FOREIGN KEY ("code_dfo_ligne") REFERENCES "public"."demande_fourniture_ligne" ("code_dfo_ligne");
ALTER TABLE "public"."demande_fourniture_ligne" ADD CONSTRAINT "FK_DemandeFournitureLigne_DemandeFourniture" FOREIGN KEY ("code_dfo") REFERENCES "public"."demande_fourniture" ("code_dfo") ON DELETE CASCADE;
ALTER TABLE "public"."livraison_commande" ADD CONSTRAINT "FK_BonDeLivraison_TiersDemandeur" FOREIGN KEY ("code_tiers_demandeur") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."livraison_ligne" ADD CONSTRAINT "FK_LivraisonLigne_BonDeLivraison" FOREIGN KEY ("code_liv") REFERENCES "public"."livraison_commande" ("code_liv") ON DELETE CASCADE;
ALTER TABLE "public"."commande_ligne" ADD CONSTRAINT "FK_CommandeLigne_Article" FOREIGN KEY ("code_article") REFERENCES "public"."article" ("code_article");
ALTER TABLE "public"."livraison_ligne" ADD CONSTRAINT "FK_CommandeLigne_LivraisonLignes" FOREIGN KEY ("code_cde_ligne") REFERENCES "public"."commande_ligne" ("code_cde_ligne") ON DELETE CASCADE;
ALTER TABLE "public"."commande_ligne" ADD CONSTRAINT "FK_CommandeLigne_Nomenclature" FOREIGN KEY ("code_nomenclature") REFERENCES "public"."nomenclature" ("code_nomenclature");
ALTER TABLE "public"."commande_ventil_ligne" ADD CONSTRAINT "FK_CommandeVentilLigne_BonDeTravaux" FOREIGN KEY ("code_bon_de_travaux") REFERENCES "public"."bon_de_travaux" ("code_bon_de_travaux");
ALTER TABLE "public"."commande_ventil_ligne" ADD CONSTRAINT "FK_CommandeVentilLigne_BudgetOrdre" FOREIGN KEY ("code_budget_ordre") REFERENCES "public"."budget" ("code_budget");
ALTER TABLE "public"."commande_ventil_ligne" ADD CONSTRAINT "FK_CommandeVentilLigne_BudgetReel" FOREIGN KEY ("code_budget_reel") REFERENCES "public"."budget" ("code_budget");
ALTER TABLE "public"."commande_ventil_ligne" ADD CONSTRAINT "FK_CommandeVentilLigne_DemandeFournitureLigne" FOREIGN KEY ("code_dfo_ligne") REFERENCES "public"."demande_fourniture_ligne" ("code_dfo_ligne");
ALTER TABLE "public"."commande_ventil_ligne" ADD CONSTRAINT "FK_CommandeVentilLigne_Intervention" FOREIGN KEY ("code_intervention") REFERENCES "public"."intervention" ("code_intervention");
ALTER TABLE "public"."commande_ventil_ligne" ADD CONSTRAINT "FK_CommandeVentilLigne_Magasin" FOREIGN KEY ("code_magasin") REFERENCES "public"."magasin" ("code_magasin");
ALTER TABLE "public"."commande_ventil_ligne" ADD CONSTRAINT "FK_CommandeVentilLigne_OrdreDeReparation" FOREIGN KEY ("code_or") REFERENCES "public"."orv" ("code_or");
ALTER TABLE "public"."commande_ventil_ligne" ADD CONSTRAINT "FK_CommandeVentilLigne_Patrimoine" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa");
ALTER TABLE "public"."commande_ventil_ligne" ADD CONSTRAINT "FK_CommandeVentilLigne_Tache" FOREIGN KEY ("code_tache") REFERENCES "public"."taches" ("code_tache");
ALTER TABLE "public"."commande_ventil_ligne" ADD CONSTRAINT "FK_CommandeVentilLigne_TiersDemandeur" FOREIGN KEY ("code_tiers_demandeur") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."commande_ventil_ligne" ADD CONSTRAINT "FK_CommandeLigne_VentilationLignes" FOREIGN KEY ("code_cde_ligne") REFERENCES "public"."commande_ligne" ("code_cde_ligne") ON DELETE CASCADE;
ALTER TABLE "public"."livraison_ligne" ADD CONSTRAINT "FK_LivraisonLigne_CommandeLigne" FOREIGN KEY ("code_cde_ligne") REFERENCES "public"."commande_ligne" ("code_cde_ligne") ON DELETE CASCADE;
ALTER TABLE "public"."livraison_ligne" ADD CONSTRAINT "FK_LivraisonLigne_CommandeVentilLigne" FOREIGN KEY ("code_vent_ligne") REFERENCES "public"."commande_ventil_ligne" ("code_vent_ligne") ON DELETE CASCADE;
ALTER TABLE "public"."livraison_ligne" ADD CONSTRAINT "FK_LivraisonLigne_DemandeFournitureLigne" FOREIGN KEY ("code_dfo_ligne") REFERENCES "public"."demande_fourniture_ligne" ("code_dfo_ligne");
ALTER TABLE "public"."livraison_ligne" ADD CONSTRAINT "FK_DemandeFournitureLigne_LivraisonLignes" FOREIGN KEY ("code_dfo_ligne") REFERENCES "public"."demande_fourniture_ligne" ("code_dfo_ligne");
ALTER TABLE "public"."demande_fourniture_ligne" ADD CONSTRAINT "FK_DemandeFournitureLigne_MagasinReservation" FOREIGN KEY ("code_magasin_reservation") REFERENCES "public"."magasin" ("code_magasin");
ALTER TABLE "public"."demande_fourniture_ligne" ADD CONSTRAINT "FK_DemandeFournitureLigne_PatrimoineHOM" FOREIGN KEY ("code_pa_hom") REFERENCES "public"."patrimoine" ("code_pa");
ALTER TABLE "public"."bon_de_sortie_article" ADD CONSTRAINT "FK_BonDeSortieArticle_DemandeFournitureLigne" FOREIGN KEY ("code_dfo_ligne") REFERENCES "public"."demande_fourniture_ligne" ("code_dfo_ligne");
ALTER TABLE "public"."bon_de_sortie_article" ADD CONSTRAINT "FK_BonDeSortieArticle_PatrimoineHOM" FOREIGN KEY ("code_pa_hom") REFERENCES "public"."patrimoine" ("code_pa");
ALTER TABLE "public"."bon_de_transfert_article" ADD CONSTRAINT "FK_BonDeTransfertArticle_Article" FOREIGN KEY ("code_article") REFERENCES "public"."article" ("code_article") ON DELETE CASCADE;
ALTER TABLE "public"."bon_de_transfert_article" ADD CONSTRAINT "FK_BonDeTransfertArticle_ArticleMagasinDestination" FOREIGN KEY ("code_am_destination") REFERENCES "public"."article_magasin" ("code_am");
ALTER TABLE "public"."bon_de_transfert_article" ADD CONSTRAINT "FK_BonDeTransfertArticle_BonDeTransfert" FOREIGN KEY ("code_bon_de_transfert") REFERENCES "public"."bon_de_transfert" ("code_bon_de_transfert") ON DELETE CASCADE;
ALTER TABLE "public"."bon_de_transfert_article" ADD CONSTRAINT "FK_BonDeTransfertArticle_DemandeFournitureLigne" FOREIGN KEY ("code_dfo_ligne") REFERENCES "public"."demande_fourniture_ligne" ("code_dfo_ligne");
ALTER TABLE "public"."bon_de_transfert_article" ADD CONSTRAINT "FK_BonDeTransfertArticle_PatrimoineHOM" FOREIGN KEY ("code_pa_hom") REFERENCES "public"."patrimoine" ("code_pa");
ALTER TABLE "public"."bordereaulivlignedecommande" ADD CONSTRAINT "FK_BordereauLivraison_LignesDeCommande" FOREIGN KEY ("code_bl") REFERENCES "public"."bordereaulivraison" ("code_bl") ON DELETE CASCADE;
ALTER TABLE "public"."bordereaulivlignesortie" ADD CONSTRAINT "FK_BordereauLivLigneSortie_BonDeSortieArticle" FOREIGN KEY ("code_bon_sa") REFERENCES "public"."bon_de_sortie_article" ("code_bon_sa") ON DELETE CASCADE;
ALTER TABLE "public"."bordereaulivlignededemande" ADD CONSTRAINT "FK_BordereauLivLigneDeDemande_BordereauLivraison" FOREIGN KEY ("code_bl") REFERENCES "public"."bordereaulivraison" ("code_bl") ON DELETE CASCADE;
ALTER TABLE "public"."bordereaulivlignededemande" ADD CONSTRAINT "FK_BordereauLivLigneDeDemande_DemandeFournitureLigne" FOREIGN KEY ("code_dfo_ligne") REFERENCES "public"."demande_fourniture_ligne" ("code_dfo_ligne") ON DELETE CASCADE;
ALTER TABLE "public"."bordereaulivlignesortie" ADD CONSTRAINT "FK_BordereauLivLigneSortie_BordereauLivLigneDeDemande" FOREIGN KEY ("code_bld") REFERENCES "public"."bordereaulivlignededemande" ("code_bld");
ALTER TABLE "public"."bordereaulivlignesortie" ADD CONSTRAINT "FK_BordereauLivLigneSortie_BordereauLivraison" FOREIGN KEY ("code_bl") REFERENCES "public"."bordereaulivraison" ("code_bl") ON DELETE CASCADE;
ALTER TABLE "public"."referentiel_colis" ADD CONSTRAINT "FK_ReferentielColis_TypeColis" FOREIGN KEY ("code_type_colis") REFERENCES "public"."referentiel_type_colis" ("code_type_colis") ON DELETE CASCADE;
ALTER TABLE "public"."bordereaulivlignesortie" ADD CONSTRAINT "FK_BordereauLivLigneSortie_ReferentielColis" FOREIGN KEY ("code_rcolis") REFERENCES "public"."referentiel_colis" ("code_rcolis");
ALTER TABLE "public"."bordereaulivlignesortie" ADD CONSTRAINT "FK_BordereauLivraison_LignesSortie" FOREIGN KEY ("code_bl") REFERENCES "public"."bordereaulivraison" ("code_bl") ON DELETE CASCADE;
ALTER TABLE "public"."bordereaulivlignetransfert" ADD CONSTRAINT "FK_BordereauLivLigneTransfert_BonDeTransfertArticle" FOREIGN KEY ("code_bta") REFERENCES "public"."bon_de_transfert_article" ("code_bta") ON DELETE CASCADE;
ALTER TABLE "public"."bordereaulivlignetransfert" ADD CONSTRAINT "FK_BordereauLivLigneTransfert_BordereauLivraison" FOREIGN KEY ("code_bl") REFERENCES "public"."bordereaulivraison" ("code_bl") ON DELETE CASCADE;
ALTER TABLE "public"."bordereaulivlignetransfert" ADD CONSTRAINT "FK_BordereauLivLigneTransfert_ReferentielColis" FOREIGN KEY ("code_rcolis") REFERENCES "public"."referentiel_colis" ("code_rcolis");
ALTER TABLE "public"."bordereaulivlignetransfert" ADD CONSTRAINT "FK_BordereauLivraison_LignesTransfert" FOREIGN KEY ("code_bl") REFERENCES "public"."bordereaulivraison" ("code_bl") ON DELETE CASCADE;
ALTER TABLE "public"."bordereaulivligneretour" ADD CONSTRAINT "FK_BordereauLivLigneRetour_BordereauLivraison" FOREIGN KEY ("code_bl") REFERENCES "public"."bordereaulivraison" ("code_bl") ON DELETE CASCADE;
ALTER TABLE "public"."bordereaulivligneretour" ADD CONSTRAINT "FK_BordereauLivLigneRetour_DemandeFournitureLigne" FOREIGN KEY ("code_dfo_ligne") REFERENCES "public"."demande_fourniture_ligne" ("code_dfo_ligne") ON DELETE CASCADE;
ALTER TABLE "public"."bordereaulivligneretour" ADD CONSTRAINT "FK_BordereauLivLigneRetour_ReferentielColis" FOREIGN KEY ("code_rcolis") REFERENCES "public"."referentiel_colis" ("code_rcolis");
ALTER TABLE "public"."bordereaulivligneretour" ADD CONSTRAINT "FK_BordereauLivraison_Retours" FOREIGN KEY ("code_bl") REFERENCES "public"."bordereaulivraison" ("code_bl") ON DELETE CASCADE;
ALTER TABLE "public"."bordereaulivraison" ADD CONSTRAINT "FK_BordereauLivraison_Tournee" FOREIGN KEY ("code_tournee") REFERENCES "public"."tournee" ("code_tournee");
ALTER TABLE "public"."bordereaulivlignedecommande" ADD CONSTRAINT "FK_BordereauLivLigneDeCommande_BordereauLivraison" FOREIGN KEY ("code_bl") REFERENCES "public"."bordereaulivraison" ("code_bl") ON DELETE CASCADE;
ALTER TABLE "public"."bordereaulivlignedecommande" ADD CONSTRAINT "FK_BordereauLivLigneDeCommande_LivraisonLigne" FOREIGN KEY ("code_liv_ligne") REFERENCES "public"."livraison_ligne" ("code_liv_ligne") ON DELETE CASCADE;
ALTER TABLE "public"."bordereaulivlignedecommande" ADD CONSTRAINT "FK_BordereauLivLigneDeCommande_ReferentielColis" FOREIGN KEY ("code_rcolis") REFERENCES "public"."referentiel_colis" ("code_rcolis");
ALTER TABLE "public"."ff_tarification_nature" ADD CONSTRAINT "FK_FFTarificationNature_TypeTarificationCaracteristiqueListe" FOREIGN KEY ("code_cv_type_tarification") REFERENCES "public"."caracteristiqueliste" ("code_cv") ON DELETE CASCADE;
ALTER TABLE "public"."ff_tarification_nature" ADD CONSTRAINT "FK_FFTarificationNature_VersionTarificationCaracteristiqueListe" FOREIGN KEY ("code_cv_version_tarification") REFERENCES "public"."caracteristiqueliste" ("code_cv");
ALTER TABLE "public"."ff_consommation_type" ADD CONSTRAINT "FK_FFConsommationType_FFTarificationNature" FOREIGN KEY ("code_tn") REFERENCES "public"."ff_tarification_nature" ("code_tn") ON DELETE CASCADE;
ALTER TABLE "public"."ff_releve" ADD CONSTRAINT "FK_FFReleve_PDCPatrimoine" FOREIGN KEY ("code_pa_pdc") REFERENCES "public"."patrimoine" ("code_pa") ON DELETE CASCADE;
ALTER TABLE "public"."ff_ventil_conso" ADD CONSTRAINT "FK_FFVentilConso_FFConsommationType" FOREIGN KEY ("code_ct") REFERENCES "public"."ff_consommation_type" ("code_ct");
ALTER TABLE "public"."ff_ventil_conso" ADD CONSTRAINT "FK_FFVentilConso_FFReleve" FOREIGN KEY ("code_releve") REFERENCES "public"."ff_releve" ("code_releve");
ALTER TABLE "public"."alertecontratgestionnaire" ADD CONSTRAINT "FK_AlerteContrats_ServicesGestionnaires_Source" FOREIGN KEY ("code_uacontrat") REFERENCES "public"."utilisateur_alertecontrat" ("code_uacontrat") ON DELETE CASCADE;
ALTER TABLE "public"."alertecontratgestionnaire" ADD CONSTRAINT "FK_AlerteContrats_ServicesGestionnaires_Target" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiersservice" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."utilisateur_alertecontrat" ADD CONSTRAINT "FK_AlerteContrats_Utilisateur" FOREIGN KEY ("code_user") REFERENCES "public"."utilisateur" ("code_user") ON DELETE CASCADE;
ALTER TABLE "public"."mc3_contrat" ADD CONSTRAINT "FK_Contrat_Nature" FOREIGN KEY ("code_naturecontrat") REFERENCES "public"."mc3_naturedecontrat" ("code_naturecontrat");
ALTER TABLE "public"."mc3_contrat" ADD CONSTRAINT "FK_Contrat_ServiceGestionnaire" FOREIGN KEY ("code_tiers_gestionnaire") REFERENCES "public"."tiersservice" ("code_tiers");
ALTER TABLE "public"."utilisateur_alertepersonnel" ADD CONSTRAINT "FK_AlertePersonnelle_Periodicite" FOREIGN KEY ("code_periodicite") REFERENCES "public"."periodicite" ("code_periodicite") ON DELETE CASCADE;
ALTER TABLE "public"."utilisateur_alertepersonnel" ADD CONSTRAINT "FK_AlertePersonnelle_Utilisateur" FOREIGN KEY ("code_user") REFERENCES "public"."utilisateur" ("code_user") ON DELETE CASCADE;
ALTER TABLE "public"."configurationitf_param" ADD CONSTRAINT "FK_ConfigurationInterface_Parameters" FOREIGN KEY ("code_ci") REFERENCES "public"."configurationitf" ("code_ci") ON DELETE CASCADE;
ALTER TABLE "public"."groupe_action" ADD CONSTRAINT "FK_GroupeAction_Action" FOREIGN KEY ("code_action") REFERENCES "public"."actions" ("code_action") ON DELETE CASCADE;
ALTER TABLE "public"."groupe_menu_masque" ADD CONSTRAINT "FK_GroupeMenuMasque_Groupe" FOREIGN KEY ("code_groupe") REFERENCES "public"."groupe" ("code_groupe") ON DELETE CASCADE;
ALTER TABLE "public"."journalevenement_ligne" ADD CONSTRAINT "FK_JournalEvenement_Lignes" FOREIGN KEY ("code_je") REFERENCES "public"."journalevenement" ("code_je") ON DELETE CASCADE;
ALTER TABLE "public"."journalevenement_ligne" ADD CONSTRAINT "FK_JournalEvenementLigne_JournalEvenement" FOREIGN KEY ("code_je") REFERENCES "public"."journalevenement" ("code_je") ON DELETE CASCADE;
ALTER TABLE "public"."utilisateur_action" ADD CONSTRAINT "FK_UtilisateurAction_Action" FOREIGN KEY ("code_action") REFERENCES "public"."actions" ("code_action") ON DELETE CASCADE;
ALTER TABLE "public"."utilisateuraffectationlistpat" ADD CONSTRAINT "FK_UtilisateurAffectationListePatrimoine_ListePatrimoine" FOREIGN KEY ("code_lip") REFERENCES "public"."listepatrimoines" ("id") ON DELETE CASCADE;
ALTER TABLE "public"."utilisateuraffectationlistpat" ADD CONSTRAINT "FK_UtilisateurAffectationListePatrimoine_Utilisateur" FOREIGN KEY ("code_user") REFERENCES "public"."utilisateur" ("code_user") ON DELETE CASCADE;
ALTER TABLE "public"."utilisateuraffectationmagasin" ADD CONSTRAINT "FK_UtilisateurAffectationMagasin_Magasin" FOREIGN KEY ("code_magasin") REFERENCES "public"."magasin" ("code_magasin");
ALTER TABLE "public"."utilisateuraffectationnatact" ADD CONSTRAINT "FK_UtilisateurAffectationNatureActivite_NatureActivite" FOREIGN KEY ("code_nature_activite") REFERENCES "public"."nature_d_activite" ("code_nature_activite");
ALTER TABLE "public"."utilisateuraffectationtiers" ADD CONSTRAINT "FK_UtilisateurAffectationTiers_Tiers" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."utilisateuraffectationtiers" ADD CONSTRAINT "FK_UtilisateurAffectationTiers_Utilisateur" FOREIGN KEY ("code_user") REFERENCES "public"."utilisateur" ("code_user") ON DELETE CASCADE;
ALTER TABLE "public"."bons_facturation" ADD CONSTRAINT "FK_BonsFacturation_BudgetOrdre" FOREIGN KEY ("code_budget_ordre") REFERENCES "public"."budget" ("code_budget");
ALTER TABLE "public"."bons_facturation" ADD CONSTRAINT "FK_BonsFacturation_DemandeFourniture" FOREIGN KEY ("code_dfo") REFERENCES "public"."demande_fourniture" ("code_dfo");
ALTER TABLE "public"."bons_facturation" ADD CONSTRAINT "FK_BonsFacturation_Intervention" FOREIGN KEY ("code_intervention") REFERENCES "public"."intervention" ("code_intervention");
ALTER TABLE "public"."bons_facturation" ADD CONSTRAINT "FK_BonsFacturation_OrdreDeReparation" FOREIGN KEY ("code_or") REFERENCES "public"."orv" ("code_or");
ALTER TABLE "public"."bons_facturation" ADD CONSTRAINT "FK_BonsFacturation_Tache" FOREIGN KEY ("code_tache") REFERENCES "public"."taches" ("code_tache");
ALTER TABLE "public"."mobile_log" ADD CONSTRAINT "FK_MobileLog_Utilisateur" FOREIGN KEY ("code_user") REFERENCES "public"."utilisateur" ("code_user") ON DELETE CASCADE;
ALTER TABLE "public"."spc_codes_carburant" ADD CONSTRAINT "FK_SPCCodeCarburant_Petrolier" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiersfournisseur" ("code_tiers");
ALTER TABLE "public"."spc_codes_carburant" ADD CONSTRAINT "FK_SPCCodeCarburant_TypeCarburant" FOREIGN KEY ("code_type_carburant") REFERENCES "public"."type_carburant" ("code_type_carburant") ON DELETE CASCADE;
ALTER TABLE "public"."spc_prise" ADD CONSTRAINT "FK_SPCPrise_Agent" FOREIGN KEY ("code_tiers_agent") REFERENCES "public"."tiersagent" ("code_tiers");
ALTER TABLE "public"."spc_prise" ADD CONSTRAINT "FK_SPCPrise_BudgetOrdre" FOREIGN KEY ("code_budget_ordre") REFERENCES "public"."budget" ("code_budget");
ALTER TABLE "public"."spc_prise" ADD CONSTRAINT "FK_SPCPrise_Patrimoine" FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa");
ALTER TABLE "public"."spc_prise" ADD CONSTRAINT "FK_SPCPrise_Petrolier" FOREIGN KEY ("code_tiers_petrolier") REFERENCES "public"."tiersfournisseur" ("code_tiers");
ALTER TABLE "public"."alertecontratlocgestionnaire" ADD CONSTRAINT "FK_AlerteContratsLocation_Gestionnaires_Source" FOREIGN KEY ("code_uacl") REFERENCES "public"."utilisateur_alertecontratloc" ("code_uacl") ON DELETE CASCADE;
ALTER TABLE "public"."alertecontratlocgestionnaire" ADD CONSTRAINT "FK_AlerteContratsLocation_Gestionnaires_Target" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiers" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."utilisateur_alertecontratloc" ADD CONSTRAINT "FK_AlerteContratsLocation_Utilisateur" FOREIGN KEY ("code_user") REFERENCES "public"."utilisateur" ("code_user") ON DELETE CASCADE;
ALTER TABLE "public"."mc9_bail" ADD CONSTRAINT "FK_Bail_Gestionnaire" FOREIGN KEY ("code_tiers_gestionnaire") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."alertemarchegestionnaire" ADD CONSTRAINT "FK_AlerteMarche_ServicesGestionnaires_Source" FOREIGN KEY ("code_uamarche") REFERENCES "public"."utilisateur_alertemarche" ("code_uamarche") ON DELETE CASCADE;
ALTER TABLE "public"."alertemarchegestionnaire" ADD CONSTRAINT "FK_AlerteMarche_ServicesGestionnaires_Target" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiersservice" ("code_tiers") ON DELETE CASCADE;
ALTER TABLE "public"."utilisateur_alertemarche" ADD CONSTRAINT "FK_AlerteMarche_Utilisateur" FOREIGN KEY ("code_user") REFERENCES "public"."utilisateur" ("code_user") ON DELETE CASCADE;
ALTER TABLE "public"."commande_fournisseur" ADD CONSTRAINT "FK_Commande_Fournisseur" FOREIGN KEY ("code_tiers_fournisseur") REFERENCES "public"."tiersfournisseur" ("code_tiers");
ALTER TABLE "public"."commande_ligne" ADD CONSTRAINT "FK_Commande_Lignes" FOREIGN KEY ("code_cde") REFERENCES "public"."commande_fournisseur" ("code_cde") ON DELETE CASCADE;
ALTER TABLE "public"."marche_exercice" ADD CONSTRAINT "FK_MarcheExercice_Fournisseur" FOREIGN KEY ("code_tiers_fournisseur") REFERENCES "public"."tiersfournisseur" ("code_tiers");
ALTER TABLE "public"."marche" ADD CONSTRAINT "FK_Marche_Collectivite" FOREIGN KEY ("code_tiers_collectivite") REFERENCES "public"."tierscollectivite" ("code_tiers");
ALTER TABLE "public"."marche" ADD CONSTRAINT "FK_Marche_Fournisseur" FOREIGN KEY ("code_tiers_fournisseur") REFERENCES "public"."tiersfournisseur" ("code_tiers");
ALTER TABLE "public"."marche_exercice" ADD CONSTRAINT "FK_Marche_MarcheExercice" FOREIGN KEY ("code_marche") REFERENCES "public"."marche" ("code_marche") ON DELETE CASCADE;
ALTER TABLE "public"."marche_piecejointe" ADD CONSTRAINT "FK_Marche_PiecesJointes_Source" FOREIGN KEY ("code_marche") REFERENCES "public"."marche" ("code_marche") ON DELETE CASCADE;
ALTER TABLE "public"."marche_piecejointe" ADD CONSTRAINT "FK_Marche_PiecesJointes_Target" FOREIGN KEY ("code_pj") REFERENCES "public"."pieces_jointes" ("code_pj") ON DELETE CASCADE;
ALTER TABLE "public"."marche_exercice" ADD CONSTRAINT "FK_MarcheExercice_Marche" FOREIGN KEY ("code_marche") REFERENCES "public"."marche" ("code_marche") ON DELETE CASCADE;
ALTER TABLE "public"."commande_fournisseur" ADD CONSTRAINT "FK_Commande_MarcheExercice" FOREIGN KEY ("code_marche_ex") REFERENCES "public"."marche_exercice" ("code_marche_ex");
ALTER TABLE "public"."commande_piecejointe" ADD CONSTRAINT "FK_Commande_PiecesJointes_Source" FOREIGN KEY ("code_cde") REFERENCES "public"."commande_fournisseur" ("code_cde") ON DELETE CASCADE;
ALTER TABLE "public"."commande_piecejointe" ADD CONSTRAINT "FK_Commande_PiecesJointes_Target" FOREIGN KEY ("code_pj") REFERENCES "public"."pieces_jointes" ("code_pj") ON DELETE CASCADE;
ALTER TABLE "public"."demande_devis_ligne" ADD CONSTRAINT "FK_DemandeDeDevisLigne_Article" FOREIGN KEY ("code_article") REFERENCES "public"."article" ("code_article");
ALTER TABLE "public"."demande_devis_ligne" ADD CONSTRAINT "FK_DemandeDeDevisLigne_Nomenclature" FOREIGN KEY ("code_nomenclature") REFERENCES "public"."nomenclature" ("code_nomenclature");
ALTER TABLE "public"."devis_fournisseur" ADD CONSTRAINT "FK_Devis_Fournisseur" FOREIGN KEY ("code_tiers_fournisseur") REFERENCES "public"."tiersfournisseur" ("code_tiers");
ALTER TABLE "public"."devis_fournisseur" ADD CONSTRAINT "FK_Devis_Gestionnaire" FOREIGN KEY ("code_tiers_gestionnaire") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."devis_ligne" ADD CONSTRAINT "FK_DevisLigne_Article" FOREIGN KEY ("code_article") REFERENCES "public"."article" ("code_article");
ALTER TABLE "public"."devis_ligne" ADD CONSTRAINT "FK_DevisLigne_Nomenclature" FOREIGN KEY ("code_nomenclature") REFERENCES "public"."nomenclature" ("code_nomenclature");
ALTER TABLE "public"."devis_ligne" ADD CONSTRAINT "FK_Devis_Lignes" FOREIGN KEY ("code_devis") REFERENCES "public"."devis_fournisseur" ("code_devis") ON DELETE CASCADE;
ALTER TABLE "public"."devis_fournisseur_piecejointe" ADD CONSTRAINT "FK_Devis_PiecesJointes_Source" FOREIGN KEY ("code_devis") REFERENCES "public"."devis_fournisseur" ("code_devis") ON DELETE CASCADE;
ALTER TABLE "public"."devis_fournisseur_piecejointe" ADD CONSTRAINT "FK_Devis_PiecesJointes_Target" FOREIGN KEY ("code_pj") REFERENCES "public"."pieces_jointes" ("code_pj") ON DELETE CASCADE;
ALTER TABLE "public"."devis_fournisseur" ADD CONSTRAINT "FK_DemandeDeDevis_Devis" FOREIGN KEY ("code_dde_devis") REFERENCES "public"."demande_devis" ("code_dde_devis") ON DELETE CASCADE;
ALTER TABLE "public"."demande_devis_ligne" ADD CONSTRAINT "FK_DemandeDeDevis_Lignes" FOREIGN KEY ("code_dde_devis") REFERENCES "public"."demande_devis" ("code_dde_devis") ON DELETE CASCADE;
ALTER TABLE "public"."demande_devis_piecejointe" ADD CONSTRAINT "FK_DemandeDeDevis_PiecesJointes_Source" FOREIGN KEY ("code_dde_devis") REFERENCES "public"."demande_devis" ("code_dde_devis") ON DELETE CASCADE;
ALTER TABLE "public"."demande_devis_piecejointe" ADD CONSTRAINT "FK_DemandeDeDevis_PiecesJointes_Target" FOREIGN KEY ("code_pj") REFERENCES "public"."pieces_jointes" ("code_pj") ON DELETE CASCADE;
ALTER TABLE "public"."demande_devis" ADD CONSTRAINT "FK_DemandeDeDevis_TiersGestionnaire" FOREIGN KEY ("code_tiers_gestionnaire") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."facture_commande" ADD CONSTRAINT "FK_Facture_Fournisseur" FOREIGN KEY ("code_tiers_fournisseur") REFERENCES "public"."tiersfournisseur" ("code_tiers");
ALTER TABLE "public"."facturecommande_ligne" ADD CONSTRAINT "FK_Facture_Lignes" FOREIGN KEY ("code_fact") REFERENCES "public"."facture_commande" ("code_fact") ON DELETE CASCADE;
ALTER TABLE "public"."tiersagent" ADD CONSTRAINT "FK_Agent_TypeConstraint_From_Tiers_To_TIERSAGENT" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."tiersagent" ADD CONSTRAINT "FK_Agent_Qualification" FOREIGN KEY ("code_qualification") REFERENCES "public"."qualification" ("code_qualification") ON DELETE CASCADE;
ALTER TABLE "public"."tierscollectivite" ADD CONSTRAINT "FK_Collectivite_TypeConstraint_From_Tiers_To_TIERSCOLLECTIVITE" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."tiersfournisseur" ADD CONSTRAINT "FK_Fournisseur_TypeConstraint_From_Tiers_To_TIERSFOURNISSEUR" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."tiersservice" ADD CONSTRAINT "FK_Service_TypeConstraint_From_Tiers_To_TIERSSERVICE" FOREIGN KEY ("code_tiers") REFERENCES "public"."tiers" ("code_tiers");
ALTER TABLE "public"."tiersservice" ADD CONSTRAINT "FK_Service_NatureService" FOREIGN KEY ("code_nature_service") REFERENCES "public"."nature_service" ("code_nature_service") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoineequipement" ADD FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa");
ALTER TABLE "public"."patrimoineequipement" ADD CONSTRAINT "FK_Equipement_TypeDeVoie" FOREIGN KEY ("code_type_de_voie") REFERENCES "public"."type_de_voie" ("code_type_de_voie");
ALTER TABLE "public"."patrimoinevehicule" ADD FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa");
ALTER TABLE "public"."patrimoinearticle" ADD FOREIGN KEY ("code_pa") REFERENCES "public"."patrimoine" ("code_pa");
ALTER TABLE "public"."patrimoinearticle" ADD CONSTRAINT "FK_PatrimoineArticle_Article" FOREIGN KEY ("code_article") REFERENCES "public"."article" ("code_article") ON DELETE CASCADE;
ALTER TABLE "public"."patrimoinearticle" ADD CONSTRAINT "FK_PatrimoineArticle_ArticleMagasin" FOREIGN KEY ("code_am") REFERENCES "public"."article_magasin" ("code_am");

-- Rows the code needs to run: the sequences that hand out the keys and the numberings that hand out the document numbers.
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (28, 'Intervention', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (39, 'NATURE_PATRIMOINE', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (41, 'Patrimoine_Batiments', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (43, 'Tiers', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (47, 'TiersRole', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (49, 'TypeAdresse', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (50, 'TiersAdresse', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (51, 'Adresse', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (52, 'TiersAffectation', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (55, 'NatureTiers', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (60, 'Patrimoine_Adresses', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (62, 'PATRIMOINE_AFFECTATIONS', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (72, 'PATRIMOINE_EDA', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (73, 'PATRIMOINE_EVCT', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (76, 'TiersValeurCaracteristique', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (77, 'BonDeTravaux', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (78, 'HeureAgent', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (82, 'BonsRoleTiers', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (87, 'InterventionControle', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (88, 'InterventionControlePointAVerifi', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (89, 'SequenceOrdreDeReparation', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (91, 'ContratAssurance', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (94, 'PATRIMOINE_EQUIPEMENT_CARACT', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (95, 'Patrimoine_Classifications', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (96, 'PatrimoineClassification', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (97, 'InterventionPatrimoine', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (100, 'PiecesJointes', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (123, 'DiversFourniture', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (127, 'HeureVehicule', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (139, 'NatureService', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (142, 'Qualification', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (153, 'TypeDeVoie', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (163, 'Taches', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (173, 'DemandeFourniture', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (174, 'DemandeFournitureLigne', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (175, 'BonsFacturation', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (192, 'UtilisateursConnectes', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (210, 'SPCPrise', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (212, 'ContratAssurancePatrimoine', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (213, 'ContratAssuranceExercice', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (214, 'ContratAssuranceFranchise', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (264, 'FFReleve', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (266, 'FFVentilConso', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (401, 'JournalEvenement', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (402, 'JournalEvenementLigne', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (432, 'Signature', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (433, 'ValeurCaracteristiqueReleve', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (447, 'RoleTiersAlerteControleLog', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (469, 'ApplicationInformation', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (471, 'MobileLog', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (516, 'RHLPTypePatrimoine', 0, LOCALTIMESTAMP);
INSERT INTO "public"."sequences" ("code_sequence", "libelle", "dernier_numero", "upsize_ts") VALUES (517, 'LibellePatrimoineDetail', 0, LOCALTIMESTAMP);
INSERT INTO "public"."numerotation" ("type_numerotation", "libelle_numerotation", "dernier_numero", "annee", "mois", "longueur_numero", "code_type_numerotation", "upsize_ts") VALUES (9, 'Interventions', 0, 0, 0, 5, 0, LOCALTIMESTAMP);
INSERT INTO "public"."numerotation" ("type_numerotation", "libelle_numerotation", "dernier_numero", "annee", "mois", "longueur_numero", "code_type_numerotation", "upsize_ts") VALUES (10, 'BonsDeTravaux', 0, 0, 0, 5, 0, LOCALTIMESTAMP);
INSERT INTO "public"."numerotation" ("type_numerotation", "libelle_numerotation", "dernier_numero", "annee", "mois", "longueur_numero", "code_type_numerotation", "upsize_ts") VALUES (22, 'OrdresDeReparation', 0, 0, 0, 5, 0, LOCALTIMESTAMP);
INSERT INTO "public"."numerotation" ("type_numerotation", "libelle_numerotation", "dernier_numero", "annee", "mois", "longueur_numero", "code_type_numerotation", "upsize_ts") VALUES (103, 'Taches', 0, 0, 0, 5, 0, LOCALTIMESTAMP);
INSERT INTO "public"."numerotation" ("type_numerotation", "libelle_numerotation", "dernier_numero", "annee", "mois", "longueur_numero", "code_type_numerotation", "upsize_ts") VALUES (105, 'DemandeFourniture', 0, 0, 0, 5, 0, LOCALTIMESTAMP);
INSERT INTO "public"."numerotation" ("type_numerotation", "libelle_numerotation", "dernier_numero", "annee", "mois", "longueur_numero", "code_type_numerotation", "upsize_ts") VALUES (119, 'ReleveFluide', 0, 0, 0, 5, 0, LOCALTIMESTAMP);
