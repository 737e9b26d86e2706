-- Tables of the PIM database that de.BrileTia.PIM.Data's jobs use (MariaDB / MySQL, utf8mb4).
-- Table and column names come from the mapping attributes of de.BrileTia.PIM.Objects.

CREATE TABLE `User` (
  `i_ID` BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `s_Username` VARCHAR(64) NOT NULL UNIQUE,
  `s_Passwort` VARCHAR(128) NULL,
  `s_PasswordSalt` VARCHAR(64) NULL,
  `i_UserRole` INT NOT NULL DEFAULT 0,
  `b_IsActive` TINYINT(1) NOT NULL DEFAULT 0,
  `i_EditorAccessFlags` BIGINT NOT NULL DEFAULT 0,
  `i_LimitSupplierAccess` INT NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `Lieferanten` (
  `idLieferant` BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `s_LieferantKurzname` VARCHAR(16) NULL,
  `s_LieferantName` VARCHAR(128) NULL,
  `dt_Added` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `i_UserID_Added` BIGINT NULL,
  `dt_Modified` DATETIME NULL,
  `i_UserID_Modified` BIGINT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `UserLieferantenEinschraenkung` (
  `idUser` BIGINT NOT NULL,
  `idLieferant` BIGINT NOT NULL,
  PRIMARY KEY (`idUser`, `idLieferant`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `Land` (
  `idLand` BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `StringSet` (
  `idStringSet` BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `String` (
  `idLand` BIGINT NOT NULL,
  `idStringSet` BIGINT NOT NULL,
  `Value` TEXT NULL,
  PRIMARY KEY (`idLand`, `idStringSet`)
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `Artikel` (
  `idArtikel` BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `i_idBeschreibungStringSet` BIGINT NOT NULL DEFAULT 0,
  `i_idLieferantArtikel` BIGINT NOT NULL DEFAULT 0,
  `i_rating` INT NULL,
  `i_ratingMax` INT NULL,
  `dt_Added` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `i_UserID_Added` BIGINT NULL,
  `dt_Modified` DATETIME NULL,
  `i_UserID_Modified` BIGINT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `ArtikelVariationen` (
  `i_ID` BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `i_idArtikel` BIGINT NOT NULL,
  `b_affectsParentRating` TINYINT(1) NOT NULL DEFAULT 1,
  `dt_Auslaufdatum` DATETIME NULL,
  `i_Freigabe` TINYINT(1) NOT NULL DEFAULT 1,
  `b_gesperrt` TINYINT(1) NOT NULL DEFAULT 0,
  `i_GTIN` BIGINT NULL,
  `s_lieferantfarbe` VARCHAR(32) NULL,
  `s_SKU` VARCHAR(50) NULL,
  `s_SKU2` VARCHAR(50) NULL,
  `s_VariationsKennung` VARCHAR(4) NULL,
  `s_Variationstext_1` VARCHAR(12) NULL,
  `s_Variationstext_2` VARCHAR(12) NULL,
  `i_rating` INT NULL,
  `i_ratingMax` INT NULL,
  `dt_Added` DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  `i_UserID_Added` BIGINT NULL,
  `dt_Modified` DATETIME NULL,
  `i_UserID_Modified` BIGINT NULL
) DEFAULT CHARSET=utf8mb4;

CREATE TABLE `VariationPicture` (
  `idVariationPicture` BIGINT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  `i_idArtikelVariation` BIGINT NOT NULL,
  `s_PictureName` VARCHAR(128) NULL,
  `i_PictureType` INT NULL,
  `b_IstHauptbild` TINYINT(1) NOT NULL DEFAULT 0
) DEFAULT CHARSET=utf8mb4;
