CREATE TABLE Users (pId CHAR(36) PRIMARY KEY, Username, ApplicationName, Email, Comment, Password,
  PasswordQuestion, PasswordAnswer, IsApproved BOOLEAN, IsLockedOut BOOLEAN, CreationDate DATETIME,
  LastActivityDate DATETIME, LastLoginDate DATETIME, LastPasswordChangedDate DATETIME, LastLockedOutDate DATETIME,
  FailedPasswordAttemptCount INTEGER, FailedPasswordAttemptWindowStart DATETIME,
  FailedPasswordAnswerAttemptCount INTEGER, FailedPasswordAnswerAttemptWindowStart DATETIME);
