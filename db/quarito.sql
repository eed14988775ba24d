-- PostgreSQL schema of the QUARITO referential (schema "quarito" of the quarito database), generated from the Entity Framework model
-- (QUARITO.Data.DbContext, Schema=quarito) by the provider's DDL (ObjectContext.CreateDatabaseScript()); the tables that QUARITOService reads.
CREATE SCHEMA IF NOT EXISTS "quarito";
CREATE TABLE "quarito"."agent" (
    "cd_agent" varchar(30) NOT NULL,
    "cd_orga" varchar(30) NOT NULL,
    "nom" varchar(255),
    "prenom" varchar(255),
    "lb_civilite" varchar(50),
    "lb_qualification" varchar(255),
    PRIMARY KEY ("cd_agent", "cd_orga")
);
CREATE TABLE "quarito"."batiment" (
    "cd_bat" varchar(50) NOT NULL,
    "lb_batiment" varchar(100),
    "lb_nature" varchar(255),
    "lb_statut" varchar(100),
    "numero" varchar(15),
    "rue" varchar(255),
    "code_postal" varchar(10),
    "lb_commune" varchar(255),
    "lb_gestionnaire" varchar(255),
    "lb_proprietaire" varchar(255),
    "superficie" float8,
    PRIMARY KEY ("cd_bat")
);
CREATE TABLE "quarito"."collectivite" (
    "cd_collectivite" varchar(30) NOT NULL,
    "lb_collectivite" varchar(255),
    PRIMARY KEY ("cd_collectivite")
);
CREATE TABLE "quarito"."exploit" (
    "domaine" varchar(30) NOT NULL,
    "load_date" timestamp,
    PRIMARY KEY ("domaine")
);
CREATE TABLE "quarito"."organigramme" (
    "cd_orga" varchar(30) NOT NULL,
    "cd_collectivite" varchar(30),
    "cd_orga_pere" varchar(30),
    "lb_orga" varchar(255),
    "lb_nature" varchar(255),
    "lb_niveau" varchar(50),
    PRIMARY KEY ("cd_orga")
);
CREATE TABLE "quarito"."voie" (
    "cd_voie" varchar(50) NOT NULL,
    "lb_voie" varchar(100),
    "troncon" varchar(100),
    "type_voie" varchar(50),
    "lb_nature" varchar(255),
    "code_postal" varchar(10),
    "lb_commune" varchar(255),
    "lb_gestionnaire" varchar(255),
    "statut" varchar(100),
    "zae" varchar(100),
    PRIMARY KEY ("cd_voie")
);
