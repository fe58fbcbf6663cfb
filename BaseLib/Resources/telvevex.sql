-- Database bundled with the app (embedded as BaseLib.Andro.Resources.telvevex.sqlite).
-- Remake it with:
--   rm -f BaseLib/Resources/telvevex.sqlite
--   sqlite3 BaseLib/Resources/telvevex.sqlite < BaseLib/Resources/telvevex.sql
-- Towns: Borgo Esempio (zones Centro, Periferia, Frazioni; Frazioni has the sub-zones
-- Giro A and Giro B for paper), Valle Esempio (one zone) and Monte Esempio (one zone, no
-- door-to-door collection).

-- Version read by cBaseDatabase.GetDBVersion
CREATE TABLE config (version TEXT);
INSERT INTO config VALUES ('1.0');

-- Towns and zones (getComuniList, getZone, checkComuneZona, getRifiutiApplicabili)
CREATE TABLE ZONE_COMUNI (
    ID_COMUNE TEXT,
    COMUNE TEXT,
    ZONA TEXT,
    ZONA2 TEXT,
    RIFIUTO TEXT,
    RIFIUTI_INTERESSATI TEXT,
    ELIMINATO INTEGER
);
INSERT INTO ZONE_COMUNI VALUES
    ('1', 'Borgo Esempio', 'Centro', '', '', '', 0),
    ('1', 'Borgo Esempio', 'Periferia', '', '', '', 0),
    ('1', 'Borgo Esempio', 'Frazioni', 'Giro A,Giro B', 'Carta e Cartone', 'carta', 0),
    ('2', 'Valle Esempio', 'NESSUNA ZONA', '', '', '', 0),
    ('3', 'Monte Esempio', 'NESSUNA ZONA', '', '', '', 0);

-- Weekly door-to-door collections: one row per town, zone, waste and weekday (0 = Sunday,
-- as strftime('%w') gives it). The sub-zones Giro A and Giro B stand as zones of their own.
CREATE TEMP TABLE raccolte (COMUNE TEXT, ZONA TEXT, RIFIUTO TEXT, GIORNO TEXT);
INSERT INTO raccolte VALUES
    ('Borgo Esempio', 'Centro', 'Umido', '1'),
    ('Borgo Esempio', 'Centro', 'Secco residuo', '2'),
    ('Borgo Esempio', 'Centro', 'Carta e Cartone', '3'),
    ('Borgo Esempio', 'Centro', 'Umido', '4'),
    ('Borgo Esempio', 'Centro', 'Plastica e Metalli', '5'),
    ('Borgo Esempio', 'Centro', 'Vetro', '6'),
    ('Borgo Esempio', 'Centro', 'Verde e Ramaglie', '0'),
    ('Borgo Esempio', 'Periferia', 'Plastica e Metalli', '1'),
    ('Borgo Esempio', 'Periferia', 'Umido', '2'),
    ('Borgo Esempio', 'Periferia', 'Secco residuo', '3'),
    ('Borgo Esempio', 'Periferia', 'Carta e Cartone', '4'),
    ('Borgo Esempio', 'Periferia', 'Umido', '5'),
    ('Borgo Esempio', 'Periferia', 'Vetro', '6'),
    ('Borgo Esempio', 'Frazioni', 'Secco residuo', '1'),
    ('Borgo Esempio', 'Frazioni', 'Umido', '3'),
    ('Borgo Esempio', 'Frazioni', 'Plastica e Metalli', '4'),
    ('Borgo Esempio', 'Frazioni', 'Vetro', '5'),
    ('Borgo Esempio', 'Giro A', 'Carta e Cartone', '2'),
    ('Borgo Esempio', 'Giro B', 'Carta e Cartone', '6'),
    ('Valle Esempio', 'NESSUNA ZONA', 'Umido', '1'),
    ('Valle Esempio', 'NESSUNA ZONA', 'Carta e Cartone', '2'),
    ('Valle Esempio', 'NESSUNA ZONA', 'Plastica e Metalli', '3'),
    ('Valle Esempio', 'NESSUNA ZONA', 'Secco residuo', '4'),
    ('Valle Esempio', 'NESSUNA ZONA', 'Umido', '5'),
    ('Valle Esempio', 'NESSUNA ZONA', 'Verde e Ramaglie', '6'),
    ('Valle Esempio', 'NESSUNA ZONA', 'Vetro', '0');

CREATE TABLE CALENDARI_DI_RACCOLTA_DEI_COMUNI (
    NOME_CALENDARIO TEXT,
    DATA_RACCOLTA TEXT,
    COMUNE TEXT,
    RIFIUTO TEXT,
    UTENZA TEXT,
    ZONA TEXT,
    NOTE_RACCOLTA TEXT
);
WITH RECURSIVE giorni(DATA) AS (
    SELECT '2025-01-01'
    UNION ALL
    SELECT date(DATA, '+1 day') FROM giorni WHERE DATA < '2029-12-31'
)
INSERT INTO CALENDARI_DI_RACCOLTA_DEI_COMUNI
SELECT r.COMUNE || ' ' || r.ZONA, g.DATA, r.COMUNE, r.RIFIUTO, 'domestiche', r.ZONA, ''
FROM giorni g JOIN raccolte r ON r.GIORNO = strftime('%w', g.DATA)
ORDER BY g.DATA, r.COMUNE, r.ZONA, r.RIFIUTO;

-- Drop-off rules, one row per rule: a waste with several rows gets several rules, and the
-- rule "al centro di raccolta" sets the collection-centre flag.
CREATE TABLE MODALITA_DI_CONFERIMENTO (
    COMUNE TEXT,
    RIFIUTO TEXT,
    "MODALITA DI CONFERIMENTO" TEXT,
    UTENZA TEXT,
    ZONA TEXT
);
INSERT INTO MODALITA_DI_CONFERIMENTO
SELECT DISTINCT COMUNE, RIFIUTO,
       'Porta a porta: esponi il contenitore entro le 24 del giorno precedente la raccolta.',
       'domestiche', ZONA
FROM raccolte;

CREATE TEMP TABLE zone (COMUNE TEXT, ZONA TEXT);
INSERT INTO zone VALUES
    ('Borgo Esempio', 'Centro'),
    ('Borgo Esempio', 'Periferia'),
    ('Borgo Esempio', 'Frazioni'),
    ('Valle Esempio', 'NESSUNA ZONA'),
    ('Monte Esempio', 'NESSUNA ZONA');

CREATE TEMP TABLE regole (RIFIUTO TEXT, MODALITA TEXT);
INSERT INTO regole VALUES
    ('Ingombranti', 'al centro di raccolta'),
    ('Ingombranti', 'Ritiro a domicilio su prenotazione al numero verde 800-000002.'),
    ('RAEE', 'al centro di raccolta'),
    ('Olio vegetale esausto', 'Nei contenitori stradali per l''olio.'),
    ('Olio vegetale esausto', 'al centro di raccolta'),
    ('RUP', 'Nei contenitori presso farmacie e tabaccherie.'),
    ('RUP', 'al centro di raccolta'),
    ('Inerti', 'al centro di raccolta'),
    ('Verde e Ramaglie', 'al centro di raccolta');
INSERT INTO MODALITA_DI_CONFERIMENTO
SELECT z.COMUNE, r.RIFIUTO, r.MODALITA, 'domestiche', z.ZONA
FROM zone z, regole r;

-- Monte Esempio has no door-to-door collection: street bins, paper and cardboard apart
INSERT INTO MODALITA_DI_CONFERIMENTO VALUES
    ('Monte Esempio', 'Umido', 'Nei cassonetti stradali marroni.', 'domestiche', 'NESSUNA ZONA'),
    ('Monte Esempio', 'Secco residuo', 'Nei cassonetti stradali grigi.', 'domestiche', 'NESSUNA ZONA'),
    ('Monte Esempio', 'Carta', 'Nelle campane stradali blu.', 'domestiche', 'NESSUNA ZONA'),
    ('Monte Esempio', 'Cartone', 'Piegato, nei cassonetti stradali bianchi.', 'domestiche', 'NESSUNA ZONA'),
    ('Monte Esempio', 'Cartone', 'al centro di raccolta', 'domestiche', 'NESSUNA ZONA'),
    ('Monte Esempio', 'Plastica e Metalli', 'Nei cassonetti stradali gialli.', 'domestiche', 'NESSUNA ZONA'),
    ('Monte Esempio', 'Vetro', 'Nelle campane stradali verdi.', 'domestiche', 'NESSUNA ZONA');

-- Destinations of the glossary; each image names a drawable of the app
CREATE TABLE locations (id INTEGER PRIMARY KEY, name TEXT, image TEXT);
INSERT INTO locations VALUES
    (1, 'Umido', 'ico_umido.png'),
    (2, 'Secco residuo', 'ico_secco.png'),
    (3, 'Carta e Cartone', 'ico_cartacartone.png'),
    (4, 'Plastica e Metalli', 'ico_plastica.png'),
    (5, 'Vetro', 'ico_vetro.png'),
    (6, 'Verde e Ramaglie', 'ico_verde.png'),
    (7, 'Ingombranti', 'ico_ingombranti.png'),
    (8, 'RAEE', 'ico_raee.png'),
    (9, 'Olio vegetale esausto', 'ico_olio.png'),
    (10, 'RUP', 'ico_rup.png'),
    (11, 'Inerti', 'ico_generico.png');

-- Glossary: location1_ids and location2_ids point at locations; comuni holds the ID_COMUNE
-- of the towns where the item applies
CREATE TABLE products (
    id INTEGER PRIMARY KEY,
    title TEXT,
    subtitle TEXT,
    image TEXT,
    comuni TEXT,
    location_text TEXT,
    location1_text TEXT,
    location1_ids TEXT,
    location2_text TEXT,
    location2_ids TEXT,
    keywords TEXT,
    keywords_singular TEXT
);
INSERT INTO products (title, subtitle, image, comuni, location_text, location1_text, location1_ids, location2_text, location2_ids, keywords, keywords_singular) VALUES
    ('Avanzi di cibo', '', '', '1,2,3', '', '', '1', '', '', 'scarti di cucina,resti di pasto', 'scarto di cucina,resto di pasto'),
    ('Fondi di caffè', '', '', '1,2,3', '', '', '1', '', '', 'filtri di tè,capsule compostabili', 'filtro di tè,capsula compostabile'),
    ('Gusci d''uovo', '', '', '1,2,3', '', '', '1', '', '', 'gusci,uova', 'guscio,uovo'),
    ('Tovaglioli di carta', '', '', '1,2,3', '', '', '1', '', '', 'fazzoletti di carta,carta da cucina', 'fazzoletto di carta'),
    ('Pannolini', '', '', '1,2,3', '', '', '2', '', '', 'assorbenti,pannoloni', 'assorbente,pannolone'),
    ('Scontrini', 'carta termica', '', '1,2,3', '', '', '2', '', '', 'ricevute,carta termica', 'ricevuta'),
    ('Bicchieri di cristallo', '', '', '1,2,3', '', '', '2', '', '', 'cristalli,calici', 'cristallo,calice'),
    ('Giornali e riviste', '', '', '1,2,3', '', '', '3', '', '', 'quotidiani,carta stampata,libri', 'quotidiano,libro'),
    ('Scatole di cartone', 'piegate e appiattite', '', '1,2,3', '', '', '3', '', '', 'scatoloni,imballaggi in cartone', 'scatolone,imballaggio in cartone'),
    ('Tetrapak', '', '', '1,2,3', '', '', '3', '', '', 'cartoni del latte,brick', 'cartone del latte'),
    ('Cartone della pizza', '', '', '1,2,3', '', 'Pulito:', '3', 'Sporco di cibo:', '1', 'cartoni della pizza', 'cartone pizza'),
    ('Bottiglia di plastica', '', '', '1,2,3', '', '', '4', '', '', 'bottiglie di plastica,bottiglie dell''acqua', 'bottiglia dell''acqua'),
    ('Flacone del detersivo', '', '', '1,2,3', '', '', '4', '', '', 'bottiglie del detersivo,flaconi', 'flacone'),
    ('Lattine', '', '', '1,2,3', '', '', '4', '', '', 'lattina in alluminio,barattoli in metallo', 'lattina,barattolo in metallo'),
    ('Vaschetta in polistirolo', '', '', '1,2,3', '', '', '4', '', '', 'polistirolo,contenitori per alimenti', 'contenitore per alimenti'),
    ('Padella', '', '', '1,2,3', '', 'Piccola:', '4', 'Grande:', '7', 'pentole,tegami', 'pentola,tegame'),
    ('Bottiglia di vetro', '', '', '1,2,3', '', '', '5', '', '', 'bottiglie di vetro', 'bottiglia del vino'),
    ('Barattolo di vetro', 'senza coperchio', '', '1,2,3', '', '', '5', '', '', 'vasetti,barattoli', 'vasetto,barattolo'),
    ('Sfalci d''erba', '', '', '1,2,3', '', '', '6', '', '', 'erba,foglie,potature', 'foglia,potatura'),
    ('Rami', '', '', '1,2,3', '', '', '6', '', '', 'ramaglie,arbusti', 'ramo,arbusto'),
    ('Divano', '', '', '1,2,3', '', '', '7', '', '', 'poltrone,sofà', 'poltrona'),
    ('Materasso', '', '', '1,2,3', '', '', '7', '', '', 'materassi,reti del letto', 'rete del letto'),
    ('Cassetta di legno', '', '', '1,2,3', '', '', '7', '', '', 'cassette della frutta,legno', 'cassetta della frutta'),
    ('Specchio', '', '', '1,2,3', '', 'Piccolo:', '2', 'Grande:', '7', 'specchi,lastre di vetro', 'lastra di vetro'),
    ('Frigorifero', '', '', '1,2,3', '', '', '8', '', '', 'frigo,congelatori', 'congelatore'),
    ('Televisore', '', '', '1,2,3', '', '', '8', '', '', 'tv,monitor,schermi', 'schermo'),
    ('Telefono cellulare', '', '', '1,2,3', '', '', '8', '', '', 'smartphone,caricabatterie', 'caricabatteria'),
    ('Lampadina a risparmio energetico', '', '', '1,2,3', '', '', '8', '', '', 'lampade,neon', 'lampada'),
    ('Olio di frittura', 'raffreddato, in una bottiglia chiusa', '', '1,2,3', '', '', '9', '', '', 'olio da cucina,olio vegetale', 'olio'),
    ('Batterie', '', '', '1,2,3', '', '', '10', '', '', 'pile,accumulatori', 'pila,accumulatore'),
    ('Farmaci scaduti', 'senza la scatola', '', '1,2,3', '', 'Da portare nei contenitori per', '10', '', '', 'medicinali,medicine', 'medicinale,medicina'),
    ('Calcinacci', '', '', '1,2,3', '', '', '11', '', '', 'macerie,mattoni', 'maceria,mattone'),
    ('Piastrelle', '', '', '1,2,3', '', '', '11', '', '', 'mattonelle,sanitari', 'mattonella'),
    ('Ceramica', '', '', '1,2,3', '', 'Piccole quantità:', '2', 'Grandi quantità:', '11', 'piatti rotti,tazzine,porcellana', 'piatto rotto,tazzina');

-- Map points: title is the town, zona a comma list of zones (empty: every zone); the hours
-- follow the seasons from data_inizio_est and data_inizio_inv (month and day)
CREATE TABLE geolocations (
    id INTEGER PRIMARY KEY,
    title TEXT,
    subtitle TEXT,
    latitude REAL,
    longitude REAL,
    pincolor TEXT,
    external_url TEXT,
    note TEXT,
    type TEXT,
    zona TEXT,
    visibile_tutti_comuni INTEGER,
    converti_gps_to_decimal TEXT,
    orario_estivo TEXT,
    orario_invernale TEXT,
    data_inizio_est TEXT,
    data_fine_est TEXT,
    data_inizio_inv TEXT,
    data_fine_inv TEXT
);
INSERT INTO geolocations VALUES
    (1, 'Borgo Esempio', 'Centro di raccolta - Via delle Industrie 5', 44.5010, 11.3410, '', '', '', 'EcoCentro', '', 1, '0',
        'Lun-Sab 8.00-12.00 15.00-19.00; Dom chiuso', 'Lun-Sab 8.00-12.00 14.00-17.00; Dom chiuso', '2024-04-01', '2024-09-30', '2024-10-01', '2025-03-31'),
    (2, 'Valle Esempio', 'Centro di raccolta - Via del Fiume 12', 44.4520, 11.2830, '', '', '', 'EcoCentro', '', 0, '0',
        'Mar-Gio-Sab 8.00-13.00', 'Mar-Sab 9.00-12.00', '2024-04-01', '2024-09-30', '2024-10-01', '2025-03-31'),
    (3, 'Borgo Esempio', 'Press container - Piazza del Mercato', 44.4980, 11.3380, '', '', '', 'PressContainer', 'Centro', 0, '0',
        'Tutti i giorni 0.00-24.00', '', '2024-04-01', '2024-09-30', '2024-10-01', '2025-03-31'),
    (4, 'Valle Esempio', 'Press container - Via della Stazione 3', 44.4550, 11.2800, '', '', '', 'PressContainer', '', 0, '0',
        'Tutti i giorni 6.00-22.00', 'Tutti i giorni 7.00-20.00', '2024-04-01', '2024-09-30', '2024-10-01', '2025-03-31'),
    (5, 'Borgo Esempio', 'Isola ecologica - Via dei Campi 8', 44.5100, 11.3500, '', '', '', 'IsolaEcologica', 'Periferia,Frazioni', 0, '0',
        'Lun-Ven 7.00-21.00; Sab 7.00-13.00', 'Lun-Ven 8.00-18.00; Sab 8.00-12.00', '2024-04-01', '2024-09-30', '2024-10-01', '2025-03-31'),
    (6, 'Monte Esempio', 'Isola ecologica - Piazza della Chiesa 1', 44.3900, 11.2100, '', '', '', 'IsolaEcologica', '', 0, '0',
        'Lun-Dom 7.00-21.00', 'Lun-Dom 8.00-18.00', '2024-04-01', '2024-09-30', '2024-10-01', '2025-03-31'),
    (7, 'Valle Esempio', 'Punto raccolta verde - Via degli Orti 2', 44.4500, 11.2900, '', '', '', 'PuntoRaccoltaVerde', '', 0, '0',
        'Sab 8.00-18.00', 'Sab 9.00-12.00', '2024-04-01', '2024-09-30', '2024-10-01', '2025-03-31'),
    (8, 'Monte Esempio', 'Punto raccolta verde - Via del Bosco 4', 44.3950, 11.2150, '', '', '', 'PuntoRaccoltaVerde', '', 0, '0',
        'Mer-Sab 8.00-12.00', 'Sab 9.00-12.00', '2024-04-01', '2024-09-30', '2024-10-01', '2025-03-31');

-- Offices; orari is "label:from-to,from-to;label:from-to"
CREATE TABLE uffici (
    id INTEGER PRIMARY KEY,
    nome TEXT,
    comune TEXT,
    indirizzo TEXT,
    latitude REAL,
    longitude REAL,
    orari TEXT
);
INSERT INTO uffici VALUES
    (1, 'Sportello Borgo Esempio', 'Borgo Esempio', 'Via Roma 10', 44.4990, 11.3420, 'Lun-Ven:8.30-12.30,14.30-16.30;Sabato:8.30-12.30'),
    (2, 'Sportello Valle Esempio', 'Valle Esempio', 'Piazza Municipio 1', 44.4530, 11.2850, 'Martedì:9.00-12.00;Giovedì:9.00-12.00,14.00-17.00');

-- News read from the feed
CREATE TABLE notizie (
    id INTEGER PRIMARY KEY,
    titolo TEXT,
    testo TEXT,
    dataNotizia TEXT,
    dataCreazione TEXT
);
INSERT INTO notizie (titolo, testo, dataNotizia, dataCreazione) VALUES
    ('Nuovo calendario di raccolta', 'Il calendario della raccolta porta a porta è disponibile nella app.', '2024-01-01', '2024-01-01');
