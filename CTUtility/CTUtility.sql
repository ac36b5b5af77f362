-- Schema of the profile database CTUtility.accdb, as the program's SQL reads and writes it.
-- Where the Access Database Engine is missing the build makes the template from this file with
-- sqlite3 (stubs/OleDb hands the program's OleDb calls on to SQLite) and adds the versione row.
-- Yes/No columns are BIT; par_grd_X, par_inf_X and par_prt_X are the grid, header and party
-- columns arc_X, tes_X and par_X, as "1NN" (shown, position NN) or "0NN" (hidden).

CREATE TABLE versione (
    vrs_versione VARCHAR(20)
);

CREATE TABLE parametri (
    par_id INT PRIMARY KEY,
    par_ufficio VARCHAR(12),
    par_registro VARCHAR(20),
    par_ruolo VARCHAR(5),
    par_ric_fascicoli BIT,
    par_ric_documenti BIT,
    par_ric_allegati BIT,
    par_albero VARCHAR(1),
    par_backup VARCHAR(1),
    par_ruoli_colori BIT,
    par_ruoli_anno_ini INT,
    par_ruoli_anno_fin INT,
    par_codice_pin VARCHAR(50),
    par_folder_backup VARCHAR(255),
    par_grd_tipo VARCHAR(3),
    par_grd_data_deposito VARCHAR(3),
    par_grd_autore VARCHAR(3),
    par_grd_stato VARCHAR(3),
    par_grd_subprocedimento VARCHAR(3),
    par_grd_depositante_codice_fiscale VARCHAR(3),
    par_grd_depositante_cognome VARCHAR(3),
    par_grd_depositante_nome VARCHAR(3),
    par_grd_tipo_atto_codice VARCHAR(3),
    par_grd_tipo_atto_descrizione VARCHAR(3),
    par_grd_data_acquisizione VARCHAR(3),
    par_inf_data_iscrizione_ruolo VARCHAR(3),
    par_inf_sezione_descrizione VARCHAR(3),
    par_inf_giudice_cognome VARCHAR(3),
    par_inf_giudice_nome VARCHAR(3),
    par_inf_materia_descrizione VARCHAR(3),
    par_inf_oggetto_descrizione VARCHAR(3),
    par_inf_stato_descrizione VARCHAR(3),
    par_inf_valore_causa VARCHAR(3),
    par_inf_numero_attori VARCHAR(3),
    par_inf_numero_convenuti VARCHAR(3),
    par_inf_grado_giudizio VARCHAR(3),
    par_inf_materia_codice VARCHAR(3),
    par_inf_oggetto_codice VARCHAR(3),
    par_inf_sezione_codice VARCHAR(3),
    par_inf_stato_codice VARCHAR(3),
    par_inf_giudice_codice_fiscale VARCHAR(3),
    par_inf_giudice_est_codice_fiscale VARCHAR(3),
    par_inf_giudice_est_cognome VARCHAR(3),
    par_inf_giudice_est_nome VARCHAR(3),
    par_prt_tipo_parte VARCHAR(3),
    par_prt_cognome VARCHAR(3),
    par_prt_nome VARCHAR(3),
    par_prt_codice_fiscale_soggetto VARCHAR(3),
    par_prt_data_nascita VARCHAR(3),
    par_prt_natura_giuridica VARCHAR(3)
);

INSERT INTO parametri VALUES (1, '', 'CONS-SICC-BE', 'CTU', 1, 1, 1, '1', '1', 1, 0, 0, '', '',
    '101', '102', '103', '104', '005', '006', '007', '008', '009', '010', '011',
    '101', '102', '103', '104', '105', '106', '107', '108', '109', '110', '011', '012', '013', '014', '015', '016', '017', '018', '019',
    '101', '102', '103', '104', '105', '006');

CREATE TABLE uffici (
    uff_id INT PRIMARY KEY,
    uff_cod_ufficio VARCHAR(12),
    uff_des_ufficio VARCHAR(150),
    uff_distretto VARCHAR(30),
    uff_localita VARCHAR(100),
    uff_pec VARCHAR(100),
    uff_sigla_tribunale VARCHAR(4),
    uff_data_inserimento VARCHAR(8),
    uff_preferito BIT
);

CREATE TABLE archivio (
    arc_id INTEGER PRIMARY KEY AUTOINCREMENT,
    arc_codice_fiscale VARCHAR(16),
    arc_ufficio VARCHAR(12),
    arc_registro VARCHAR(20),
    arc_ruolo VARCHAR(5),
    arc_rg_anno VARCHAR(4),
    arc_rg_numero VARCHAR(8),
    arc_nodo_livello VARCHAR(1),
    arc_nodo_padre VARCHAR(50),
    arc_nodo_chiave VARCHAR(50),
    arc_nodo_nome_file VARCHAR(255),
    arc_tipo VARCHAR(255),
    arc_stato VARCHAR(255),
    arc_autore VARCHAR(255),
    arc_subprocedimento VARCHAR(50),
    arc_data_deposito VARCHAR(8),
    arc_depositante_codice_fiscale VARCHAR(16),
    arc_depositante_cognome VARCHAR(100),
    arc_depositante_nome VARCHAR(100),
    arc_tipo_atto_codice VARCHAR(50),
    arc_tipo_atto_descrizione VARCHAR(255),
    arc_data_acquisizione VARCHAR(8)
);

CREATE TABLE testate (
    tes_id INT PRIMARY KEY,
    tes_codice_fiscale VARCHAR(16),
    tes_ufficio VARCHAR(12),
    tes_registro VARCHAR(20),
    tes_ruolo VARCHAR(5),
    tes_rg_anno VARCHAR(4),
    tes_rg_numero VARCHAR(8),
    tes_data_iscrizione_ruolo VARCHAR(8),
    tes_grado_giudizio VARCHAR(50),
    tes_materia_codice VARCHAR(50),
    tes_materia_descrizione VARCHAR(255),
    tes_numero_attori VARCHAR(10),
    tes_numero_convenuti VARCHAR(10),
    tes_oggetto_codice VARCHAR(50),
    tes_oggetto_descrizione VARCHAR(255),
    tes_sezione_codice VARCHAR(50),
    tes_sezione_descrizione VARCHAR(255),
    tes_stato_codice VARCHAR(50),
    tes_stato_descrizione VARCHAR(255),
    tes_valore_causa VARCHAR(50),
    tes_giudice_codice_fiscale VARCHAR(16),
    tes_giudice_cognome VARCHAR(100),
    tes_giudice_nome VARCHAR(100),
    tes_giudice_est_codice_fiscale VARCHAR(16),
    tes_giudice_est_cognome VARCHAR(100),
    tes_giudice_est_nome VARCHAR(100)
);

CREATE TABLE parti (
    par_id INT PRIMARY KEY,
    par_padre INT,
    par_codice_fiscale VARCHAR(16),
    par_ufficio VARCHAR(12),
    par_registro VARCHAR(20),
    par_ruolo VARCHAR(5),
    par_rg_anno VARCHAR(4),
    par_rg_numero VARCHAR(8),
    par_tipo_record VARCHAR(1),
    par_id_parte_pst VARCHAR(50),
    par_id_avvocato_pst VARCHAR(50),
    par_codice_fiscale_soggetto VARCHAR(16),
    par_cognome VARCHAR(100),
    par_nome VARCHAR(100),
    par_data_nascita VARCHAR(8),
    par_natura_giuridica VARCHAR(50),
    par_tipo_parte VARCHAR(50)
);
